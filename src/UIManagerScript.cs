/*
 * Runs the in-level HUD and pause control. Each frame it shows the player's wave name and battery
 * progress; when the player dies it pauses everything and reveals the replay button. Each physics
 * step it cycles the monitor's wave animation. PauseGame and StartGame pass Pause or UnPause to
 * the player and to every Enemy- and Wall-tagged object, each of which must carry a BasicEnemy or
 * BasicWall component (subclasses included).
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManagerScript : MonoBehaviour
{
    public Text waveType;
    public Button startButton;
    public Button replayButton;
    public Image fillingBattery;
    public Image monitorImage;

    public Sprite[] sineWaves;
    public Sprite[] squareWaves;
    public Sprite[] triangleWaves;

    /// <summary>
    /// Countdown to the next monitor frame, reset to switchTime (0.5 s) after each frame change.
    /// </summary>
    float currentTimeBeforeSwitch;
    float switchTime = .5f;
    /// <summary>
    /// One frame index shared by all three sprite arrays; switching wave keeps its value.
    /// </summary>
    int currentWaveFrame;

    // Start is called before the first frame update
    void Start()
    {
        replayButton.gameObject.SetActive(false);
        fillingBattery.type = Image.Type.Filled;
        fillingBattery.fillMethod = Image.FillMethod.Vertical;

        currentTimeBeforeSwitch = switchTime;
    }

    // Update is called once per frame
    void Update()
    {
        waveType.text = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>().GetCurrentWaveType().ToString();
    
        // Cast to float before dividing, otherwise integer division would give 0 until every
        // battery is collected; 2 of 4 batteries fills half the bar.
        float batteryFill = (float)GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>().BatteryCount() / MaxBatteries();
        fillingBattery.fillAmount = batteryFill;

        // Checked every frame, so PauseGame repeats while the player is dead; repeating it only
        // sets the same pause flags and zero velocities again.
        if(GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>().isDead())
        {
            PauseGame();
            replayButton.gameObject.SetActive(true);
        }
    
    }

    void FixedUpdate()
    {
        AnimateWaveType(GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>().GetCurrentWaveType());
    }

    public void PauseGame()
    {
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>().Pause();
        
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for(int i = 0; i < enemies.Length; i++)
        {
            enemies[i].GetComponent<BasicEnemy>().Pause();
        }

        GameObject[] walls = GameObject.FindGameObjectsWithTag("Wall");
        for(int i = 0; i < walls.Length; i++)
        {
            walls[i].GetComponent<BasicWall>().Pause();
        }
    }

    public void StartGame()
    {
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>().UnPause();
        
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for(int i = 0; i < enemies.Length; i++)
        {
            enemies[i].GetComponent<BasicEnemy>().UnPause();
        }

        GameObject[] walls = GameObject.FindGameObjectsWithTag("Wall");
        for(int i = 0; i < walls.Length; i++)
        {
            walls[i].GetComponent<BasicWall>().UnPause();
        }

        startButton.gameObject.SetActive(false);
    }

    public void ReplayGame()
    {
        // Reloads the current scene by build index, restarting the level from its initial scene
        // state.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }


    public int MaxBatteries()
    {
        GameObject[] batteriesInScene = GameObject.FindGameObjectsWithTag("Battery");
        return batteriesInScene.Length;
    }


    public void AnimateWaveType(GlobalEnums.WaveTypes wave)
    {
        currentTimeBeforeSwitch -= Time.fixedDeltaTime;
        if(currentTimeBeforeSwitch <= 0)
        {
            // The index advances before the wrap check, and the check uses the current wave's
            // array: at index 5 after a switch to a 4-frame array, the next tick gives 6, which
            // wraps to 0.
            currentWaveFrame += 1;
            if(wave == GlobalEnums.WaveTypes.Sin)
            {
                if(currentWaveFrame >= sineWaves.Length)
                {
                    currentWaveFrame = 0;
                }
                monitorImage.sprite = sineWaves[currentWaveFrame];
            }
            else if(wave == GlobalEnums.WaveTypes.Square)
            {
                if(currentWaveFrame >= squareWaves.Length)
                {
                    currentWaveFrame = 0;
                }
                monitorImage.sprite = squareWaves[currentWaveFrame];
            }
            else if(wave == GlobalEnums.WaveTypes.Triangle)
            {
               if(currentWaveFrame >= triangleWaves.Length)
                {
                    currentWaveFrame = 0;
                }
                monitorImage.sprite = triangleWaves[currentWaveFrame];
            }       

            currentTimeBeforeSwitch = switchTime;
        }
    }
}
