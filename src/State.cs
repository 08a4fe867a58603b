/*
 * This state's enter, per-frame and exit behaviour come from optional delegates given to the
 * constructor. Subclasses can override the virtual methods instead.
 */
using UnityEngine;
using CreateArchive.Audio;

public class State : IState
{
    protected StateMachine stateMachine;
    System.Action start;
    System.Action update;
    System.Action end;

    public State(StateMachine stateMachine, System.Action start_ = null, System.Action update_ = null, System.Action end_ = null)
    {
        this.stateMachine = stateMachine;
        this.start = start_;
        this.update = update_;
        this.end = end_;
    }

    public void AppendUpdate(System.Action action)
    {
        // Added actions are combined with the constructor's update delegate and run in the order
        // they were added.
        update += action;
    }
    public void RemoveUpdate(System.Action action)
    {
        update -= action;
    }

    public virtual void Start()
    {
        start?.Invoke();
    }

    public virtual void Update()
    {
        update?.Invoke();
    }

    public virtual void End()
    {
        end?.Invoke();
    }
}
