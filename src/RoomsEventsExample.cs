using UnityEngine;

/// <summary>
/// Room Event Example that logs Room Transition events to the console
/// </summary>
public class RoomsEventsExample : MonoBehaviour
{

    /// <summary>
    /// Event called when starting a room transition
    /// </summary>
    /// <param name="currentRoom">Current room index</param>
    /// <param name="previousRoom">Previous room index</param>
    public void StartedRoomTransition(int currentRoom, int previousRoom)
    {
        // Uses room indices only for logging; the component has no other effect.
        Debug.Log(string.Format("Started Room Transition - Current Room:{0} - Previous Room:{1}", currentRoom, previousRoom));
    }

    /// <summary>
    /// Event called when finishing a room transition
    /// </summary>
    /// <param name="currentRoom">Current room index</param>
    /// <param name="previousRoom">Previous room index</param>
    public void FinishedRoomTransition(int currentRoom, int previousRoom)
    {
        // Receives the same arguments as StartedRoomTransition, sent when the transition ends.
        Debug.Log(string.Format("Finished Room Transition - Current Room:{0} - Previous Room:{1}", currentRoom, previousRoom));
    }
}
