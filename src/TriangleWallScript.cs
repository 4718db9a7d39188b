using UnityEngine;

public class TriangleWallScript : BasicWall
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The state set here is recomputed inside ChangeActivityState, so only that call affects
        // the result.
        GlobalEnums.WaveTypes currentWave = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>().GetCurrentWaveType();
        if(currentWave == waveType)
        {
            currentActivityState = GlobalEnums.ActivityState.Open;
        }
        else if(currentWave != waveType)
        {
            currentActivityState = GlobalEnums.ActivityState.Closed;
        }

        // Runs each frame without checking pause, so this wall keeps switching while paused.
        ChangeActivityState();
    }
}
