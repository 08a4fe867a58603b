using UnityEngine;

/// <summary>
/// Behaviour for patrol waypoints, it defines the probability for the agent to end up in this destination
/// It also defines if agent will stop at this waypoint and for how long
/// </summary>
public class PatrolWaypoint : MonoBehaviour
{
    /// <summary>
    /// The probability for the character to stop as this waypoint
    /// </summary>
    public float StopProbability = 0.5f;

    /// <summary>
    /// If the character stops at this waypoint, the duration base number
    /// </summary>
    public float StopDuration = 3;

    /// <summary>
    /// If the character stops at this waypoint, the duration variation
    /// </summary>
    public float StopDurationVariation = 2;
}
