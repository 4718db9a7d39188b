using UnityEngine;

public class SquareEnemyScript : BasicEnemy
{
    // Start is called before the first frame update
    void Start()
    {
        // The wave type is forced here, overriding any inspector value.
        waveType = GlobalEnums.WaveTypes.Square;
    }    

    /// <summary>
    /// Moves each frame in addition to the base physics step, except while paused.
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
