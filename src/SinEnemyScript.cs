using UnityEngine;

public class SinEnemyScript : BasicEnemy
{
    // Start is called before the first frame update
    void Start()
    {
        // Subclass Start hides the base Start, so the wave type is fixed here regardless of the
        // inspector value.
        waveType = GlobalEnums.WaveTypes.Sin;
        moveSpeed = 2.5f;
    }    

    /// <summary>
    /// Runs in Update alongside the base FixedUpdate, and does nothing while paused.
    /// </summary>
    protected void Update()
    {
        if(isPaused)
        {
            return;
        }
        GlobalEnums.WaveTypes currentWave = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>().GetCurrentWaveType();
        if(currentWave == waveType)
        {
            isAsleep = true;
        }
        else
        {
            isAsleep = false;
        }

        Movement();
    }
}
