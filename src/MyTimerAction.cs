using System;
using System.Collections.Generic;
using UnityEngine;

public class MyTimerAction : MonoBehaviour
{
    private static MyTimerAction instance;
    public static MyTimerAction Instance
    {
        get
        {
            // A destroyed instance compares equal to null, so a new one is made after a reset.
            if (instance == null)
            {
                var go = new GameObject("MyTimerAction");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<MyTimerAction>();
            }
            return instance;
        }
    }
    private readonly List<TimeAction> timeActions = new List<TimeAction>();
    // Each no-scale action with the unscaled time it has run so far.
    private readonly List<(TimeNoScaleAction action, float passed)> noScaleActions = new List<(TimeNoScaleAction, float)>();

    public TimeAction AddTimingAction(float duration, Action update, Action kill)
    {
        var a = new TimeAction(duration, kill, update);
        timeActions.Add(a);
        return a;
    }

    // Structs are compared by value, so a stored copy finds the same action.
    public void RemoveTimingAction(TimeAction action)
    {
        timeActions.Remove(action);
    }

    public TimeNoScaleAction AddNoScaleTimeAction(float duration, Action action)
    {
        var a = new TimeNoScaleAction(duration, action);
        noScaleActions.Add((a, 0));
        return a;
    }

    public void RemoveNoScaleTimeAction(TimeNoScaleAction action)
    {
        int i = noScaleActions.FindIndex(p => p.action.Equals(action));
        if (i >= 0)
        {
            noScaleActions.RemoveAt(i);
        }
    }

    void Update()
    {
        // Callbacks may add or remove actions, so a copy is walked and removed ones are skipped.
        foreach (var a in timeActions.ToArray())
        {
            if (!timeActions.Contains(a))
            {
                continue;
            }
            a.Update?.Invoke();
            if (Time.time - a.BeginTime >= a.DurationTime && timeActions.Remove(a))
            {
                a.KillAction?.Invoke();
            }
        }
        foreach (var n in noScaleActions.ToArray())
        {
            int i = noScaleActions.IndexOf(n);
            if (i < 0)
            {
                continue;
            }
            float passed = n.passed + Time.unscaledDeltaTime;
            if (passed >= n.action.DurationTime)
            {
                noScaleActions.RemoveAt(i);
                n.action.action?.Invoke();
            }
            else
            {
                noScaleActions[i] = (n.action, passed);
            }
        }
    }
}
