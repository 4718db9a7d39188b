/*
 * Shared enum types; ActivityState covers enemy behaviour, player death, and open or closed walls
 * and exits.
 */
using UnityEngine;

public class GlobalEnums : MonoBehaviour
{
    public enum WaveTypes
    {
        Sin,
        Square,
        Triangle,
    }

    public enum ActivityState
    {
        Cautious,
        Alerted,
        Dead,
        Closed,
        Open,
        None,
    }

    public enum NodeMovementType
    {
        Loop,
        BacktrackF,
        BacktrackB
    }
}
