/*
 * Holds a single current state and forwards transitions and per-frame ticks to it.
 */
using UnityEngine;

public class StateMachine
{
    public IState currentState { get; private set; }

    /// <summary>
    /// The old state's End runs before the new state's Start. Passing null leaves the machine idle,
    /// so Update then does nothing.
    /// </summary>
    public void ChangeState(IState newState)
    {
        if (currentState != null)
        {
            currentState.End();
        }

        currentState = newState;

        if (currentState != null)
        {
            currentState.Start();
        }
    }

    public void Update()
    {
        if(currentState != null)
        {
            currentState.Update();
        }
    }
}
