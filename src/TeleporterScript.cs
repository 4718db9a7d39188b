/*
 * Opens a level exit once the player holds as many batteries as there are Battery-tagged objects
 * in the scene, and swaps its sprite every frame to match. When the player enters it while open,
 * the Won coroutine pauses the game through the Canvas's UIManagerScript and silences the player's
 * music. It then plays winSong to its end, waits one more second and loads NextLevelName.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TeleporterScript : MonoBehaviour
{
    public string NextLevelName;
    GlobalEnums.ActivityState currentActivityState;

    public AudioClip winSong;

    public Sprite openSprite;
    public Sprite closedSprite;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Picked-up batteries only hide their sprite and stay tagged in the scene, so MaxBatteries
        // keeps counting the full total; with 3 batteries the exit opens on the third pickup.
        if(GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>().BatteryCount() >= MaxBatteries())
        {
            currentActivityState = GlobalEnums.ActivityState.Open;
            GetComponent<SpriteRenderer>().sprite = openSprite;
        }
        else
        {
            GetComponent<SpriteRenderer>().sprite = closedSprite;
            currentActivityState = GlobalEnums.ActivityState.Closed;
        }
    }

    protected void OnTriggerEnter2D(Collider2D col)
    {

        if (col.gameObject.tag == "Player" && currentActivityState == GlobalEnums.ActivityState.Open)
        {
            StartCoroutine(Won());
        }
    }

    public int MaxBatteries()
    {
        GameObject[] batteriesInScene = GameObject.FindGameObjectsWithTag("Battery");
        return batteriesInScene.Length;
    }

    IEnumerator Won()
    {
        GameObject.FindGameObjectWithTag("Canvas").GetComponent<UIManagerScript>().PauseGame();
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>().StopAllMusic();
        
        
        float lengthLeft = winSong.length;
        GetComponent<AudioSource>().clip = winSong;
        GetComponent<AudioSource>().loop = false;
        GetComponent<AudioSource>().Play();

        while(lengthLeft > 0)
        {
            lengthLeft -= Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }

        yield return new WaitForSeconds(1);

        SceneManager.LoadScene(NextLevelName);
    }
}
