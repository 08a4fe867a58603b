/*
 * Defines value types that describe scheduled callbacks: a frame count paired with an action, a
 * duration paired with an action for unscaled time, and a timed action that records its start time
 * along with per-update and end callbacks.
 */
using System;
using UnityEngine;

public struct frameAction
{
    public int frame;
    public Action action;

    public frameAction(int frame_ , Action action_)
    {
        this.frame = frame_;
        action = action_;
    }
}
public struct TimeNoScaleAction
{
    public float DurationTime; // 持续时间

    public Action action; // update执行的内容

    public TimeNoScaleAction(float time , Action action_)
    {
        DurationTime = time;
        action = action_;
    }
}

[Serializable]
public struct TimeAction
{
    public float BeginTime; // 开始时间
    public float DurationTime; // 持续时间
    public Action Update; // update执行的内容
    public Action KillAction; // 当前行动结束后，再执行的内容


    /// <summary>
    /// The parameter order is duration, then the end callback, then the per-update callback.
    /// BeginTime records the scaled Time.time at the moment of construction.
    /// </summary>
    public TimeAction(float DurationTime , Action KillAction = default, Action action = null)
    {
        this.DurationTime = DurationTime;
        this.Update       = action;
        this.KillAction   = KillAction;
        this.BeginTime    = Time.time;
    }

    /// <summary>
    /// Because TimeAction is a struct, this changes only the instance it is called on and returns a
    /// copy; other copies keep their old values.
    /// </summary>
    public TimeAction Reset(float DurationTime , Action KillAction = null, Action action = null)
    {
        this.DurationTime = DurationTime;
        this.Update       = action;
        this.KillAction   = KillAction;
        this.BeginTime    = Time.time;
        return this;
    }
}
