/*
 * Makes a wall passable only while the player's current wave type equals the wall's waveType. On
 * each unpaused frame it reads the wave from the Player's PlayerScript. It then either disables
 * the collider and shows wallSpriteOpen, or re-enables the collider and shows wallSpriteClosen.
 */
using UnityEngine;

public class BasicWall : MonoBehaviour
{
    public Sprite wallSpriteOpen;
    public Sprite wallSpriteClosen;
    public GlobalEnums.WaveTypes waveType;
    protected GlobalEnums.ActivityState currentActivityState;
    protected bool isAsleep;
    bool isPaused;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(!isPaused)
        {
            ChangeActivityState();
        }
    }

    public void UnPause()
    {
        isPaused = false;
    }

    public void Pause()
    {
        // Pausing only stops the per-frame check, so the wall stays open or closed as it last was.
        isPaused = true;
    }

    protected void ChangeActivityState()
    {
        GlobalEnums.WaveTypes currentWave = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>().GetCurrentWaveType();
        if(currentWave == waveType)
        {
            currentActivityState = GlobalEnums.ActivityState.Open;
        }
        else if(currentWave != waveType)
        {
            currentActivityState = GlobalEnums.ActivityState.Closed;
        }

        // The state is recomputed from scratch just above, so here it only ever holds Open or
        // Closed.
        if(currentActivityState == GlobalEnums.ActivityState.Open)
        {
            gameObject.GetComponent<Collider2D>().enabled = false;
            gameObject.GetComponent<SpriteRenderer>().sprite = wallSpriteOpen;
        }
        else
        {
            gameObject.GetComponent<Collider2D>().enabled = true;
            gameObject.GetComponent<SpriteRenderer>().sprite = wallSpriteClosen;
        }
    }

    protected void OnCollisionEnter2D(Collision2D col)
    {

    }
}
