using UnityEngine;

/// <summary>
/// Door trigger checks for an open state and the player, but takes no action when both hold.
/// </summary>
public class Door : MonoBehaviour
{
    public GlobalEnums.WaveTypes currentWaveType;
    public string NextLevelName;
    GlobalEnums.ActivityState currentActivityState;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    protected void OnTriggerEnter2D(Collider2D col)
    {

        // Door state is never assigned here, so it stays at its default of Cautious.
        if (col.gameObject.tag == "Player" && currentActivityState == GlobalEnums.ActivityState.Open)
        {
            
        }
    }
}
