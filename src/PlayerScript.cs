/*
 * Controls the player. Each unpaused physics step applies controller-stick and arrow-key movement
 * through Rigidbody2D.MovePosition, then checks the wave-switch inputs. The chosen wave type is
 * the shared state that enemies, walls and the HUD read through GetCurrentWaveType. Each switch
 * plays a transition sound before the ChangeSong coroutine loops that wave's track. Touching an
 * Enemy or Wall marks the player Dead and plays the death sound, which the HUD polls through
 * isDead. Battery pickups report in through BatteryGrabbed, and the UI manager drives Pause and
 * UnPause.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerScript : MonoBehaviour
{
    public AudioClip waveChangeSound;
    public AudioClip deathSound;
    /// <summary>
    /// Indexed by ChangeSong's argument: 0 for Sin, 1 for Square, 2 for Triangle, matching the enum
    /// order.
    /// </summary>
    public AudioClip[] waveMusic = new AudioClip[3];
    public GameObject playerImage;

    Rigidbody2D rigidbody;
    GlobalEnums.WaveTypes currentWaveType;
    GlobalEnums.ActivityState currentActivityState;
    int moveSpeed = 5;
    /// <summary>
    /// Cooldown between wave switches, counted down in ChangeWave and reset to maxInputDelay after
    /// each switch.
    /// </summary>
    float inputDelayLeft;
    float maxInputDelay = 0.15f;

    /// <summary>
    /// Stick dead zone: axis values with a magnitude below 0.57 are treated as 0.
    /// </summary>
    float stickTol = 0.57f;
    string controller1MoveAxisH = "HorizontalC";
    string controller1MoveAxisV = "VerticalC";
    KeyCode controller1SinKey = KeyCode.Joystick1Button2;
    KeyCode controller1SquKey = KeyCode.Joystick1Button3;
    KeyCode controller1TriKey = KeyCode.Joystick1Button1;
    bool isPaused;

    int batteriesCollected;

    // Start is called before the first frame update
    void Start()
    {
        rigidbody = gameObject.GetComponent<Rigidbody2D>();
        // currentWaveType starts at its default value, Sin, so the first track is Sin's (index 0).
        StartCoroutine(ChangeSong(0));
        inputDelayLeft = maxInputDelay;
        currentActivityState = GlobalEnums.ActivityState.None;
    }

    // Update is called once per frame
    void Update()
    {
        if(!isPaused)
        {

        }

    }

    public void UnPause()
    {
        isPaused = false;
    }

    public void Pause()
    {
        isPaused = true;
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
    }

    void FixedUpdate()
    {
        if(!isPaused)
        {
            // Stick movement and keyboard movement both run each step, before the wave input is
            // read.
            MovementControllers();
            MovementKeyboard();
            ChangeWave();
        }
    }

    IEnumerator ChangeSong(int songNum)
    {
        // Each switch stops the coroutine still running, so only the last wave's track follows.
        GetComponent<AudioSource>().Stop();
        // Waits out the transition sound by subtracting fixedDeltaTime once per physics step; a
        // 0.5 s clip at a 0.02 s step takes 25 steps before the looping track starts.
        float lengthLeft = waveChangeSound.length;
        GetComponent<AudioSource>().clip = waveChangeSound;
        GetComponent<AudioSource>().loop = false;
        GetComponent<AudioSource>().Play();

        while(lengthLeft > 0)
        {
            lengthLeft -= Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }

        GetComponent<AudioSource>().Stop();
        GetComponent<AudioSource>().loop = true;
        GetComponent<AudioSource>().clip = waveMusic[songNum];
        GetComponent<AudioSource>().Play();
    }

    void ChangeWave()
    {
        // With a 0.02 s step, the 0.15 s cooldown expires on the 8th step after a switch (0.15 - 8
        // * 0.02 = -0.01).
        inputDelayLeft -= Time.fixedDeltaTime;
        if(inputDelayLeft <= 0)
        {
            // Each branch skips the wave that is already active, so holding a key does not restart
            // the music. The checks run in order within one step: with keys 1 and 3 held while on
            // Square, Sin is set first and then replaced by Triangle.
            if((Input.GetKey(KeyCode.Alpha1) || Input.GetKey(KeyCode.Keypad1) || Input.GetKey(controller1SinKey)) && currentWaveType != GlobalEnums.WaveTypes.Sin)
            {
                StopAllCoroutines();
                StartCoroutine(ChangeSong(0));
                inputDelayLeft = maxInputDelay;
                currentWaveType = GlobalEnums.WaveTypes.Sin;
            }
            if((Input.GetKey(KeyCode.Alpha2) || Input.GetKey(KeyCode.Keypad2) || Input.GetKey(controller1SquKey)) && currentWaveType != GlobalEnums.WaveTypes.Square)
            {
                StopAllCoroutines();
                StartCoroutine(ChangeSong(1));
                inputDelayLeft = maxInputDelay;
                currentWaveType = GlobalEnums.WaveTypes.Square;
            }
            if((Input.GetKey(KeyCode.Alpha3) || Input.GetKey(KeyCode.Keypad3) || Input.GetKey(controller1TriKey)) && currentWaveType != GlobalEnums.WaveTypes.Triangle)
            {
                StopAllCoroutines();
                StartCoroutine(ChangeSong(2));
                inputDelayLeft = maxInputDelay;
                currentWaveType = GlobalEnums.WaveTypes.Triangle;
            }
        }
    }

    void MovementKeyboard()
    {
         // Each arrow moves 5 units per second along its axis and turns playerImage to face that
         // way. With two arrows held, the later check sets the final facing, so up or down wins
         // over left or right.
         if(Input.GetKey(KeyCode.LeftArrow))
        {
            playerImage.transform.eulerAngles = new Vector3(playerImage.transform.eulerAngles.x, playerImage.transform.eulerAngles.y, 180);
            rigidbody.MovePosition(rigidbody.position + (new Vector2(-1 * moveSpeed, 0) * Time.fixedDeltaTime) );

        }

        if(Input.GetKey(KeyCode.RightArrow))
        {
            playerImage.transform.eulerAngles = new Vector3(playerImage.transform.eulerAngles.x, playerImage.transform.eulerAngles.y, 0);
            rigidbody.MovePosition(rigidbody.position + (new Vector2(1 * moveSpeed, 0) * Time.fixedDeltaTime) );
        }

        if(Input.GetKey(KeyCode.UpArrow))
        {
            playerImage.transform.eulerAngles = new Vector3(playerImage.transform.eulerAngles.x, playerImage.transform.eulerAngles.y, 90);
            rigidbody.MovePosition(rigidbody.position + (new Vector2(0, 1 * moveSpeed) * Time.fixedDeltaTime) );
        }

        if(Input.GetKey(KeyCode.DownArrow))
        {
            playerImage.transform.eulerAngles = new Vector3(playerImage.transform.eulerAngles.x, playerImage.transform.eulerAngles.y, -90);
            rigidbody.MovePosition(rigidbody.position + (new Vector2(0, -1 * moveSpeed) * Time.fixedDeltaTime) );
        }
    }

    void MovementControllers()
    {
        if(controller1MoveAxisH != null)
        {
            float x = Input.GetAxis(controller1MoveAxisH);
            float y = Input.GetAxis(controller1MoveAxisV);
            // Dead zone per axis: a stick at (0.4, 0.9) moves the player only along y.
            if(Mathf.Abs(x) < stickTol)
            {
                x = 0;    
            }
            if(Mathf.Abs(y) < stickTol)
            {
                y = 0;    
            }

            // The vertical axis is negated before use, so its sign runs opposite to world y.
            rigidbody.MovePosition(rigidbody.position + (new Vector2(x * moveSpeed ,  -y * moveSpeed) * Time.fixedDeltaTime) );
        }
    }

    public Vector2 GetPosition()
    {
        return rigidbody.position;
    }

    public GlobalEnums.WaveTypes GetCurrentWaveType()
    {
        return currentWaveType;
    }

    public bool isDead()
    {
        return currentActivityState == GlobalEnums.ActivityState.Dead;
    }

    public int BatteryCount()
    {
        return batteriesCollected;
    }

    public void BatteryGrabbed()
    {
        batteriesCollected++;
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        // Hitting an enemy or a closed wall is fatal, and collisions between that pair of
        // colliders are ignored from then on.
        if(col.gameObject.tag == "Enemy" || col.gameObject.tag == "Wall")
        {
            Physics2D.IgnoreCollision(col.gameObject.GetComponent<Collider2D>(), GetComponent<Collider2D>());
            currentActivityState = GlobalEnums.ActivityState.Dead;

            // Stops any running ChangeSong coroutine so it cannot replace the death sound with
            // wave music.
            StopAllCoroutines();
            GetComponent<AudioSource>().Stop();
            GetComponent<AudioSource>().loop = false;
            GetComponent<AudioSource>().clip = deathSound;
            GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// Called by the teleporter before its win song; stopping coroutines also cancels any pending
    /// ChangeSong track switch.
    /// </summary>
    public void StopAllMusic()
    {StopAllCoroutines(); GetComponent<AudioSource>().Stop();}
}
