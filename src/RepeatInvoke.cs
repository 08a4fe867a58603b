/*
 * Once RepeatBegin runs, calls the action given to SetReapeat every interval seconds of scaled
 * time.
 */
using System;
using UnityEngine;

public class RepeatInvoke : MonoBehaviour
{
    private float interval;
    private Action action;
    private bool isRepeat;
    private float timer;

    public void SetReapeat(float interval_, Action action_)
    {
        interval = interval_;
        action = action_;
    }

    public void RepeatBegin()
    {
        isRepeat = true;
        timer = 0;
    }

    void Update()
    {
        if (!isRepeat)
        {
            return;
        }
        timer += Time.deltaTime;
        if (timer >= interval)
        {
            // Subtracting keeps the leftover so timing does not drift; there is at most one call
            // per frame.
            timer -= interval;
            action?.Invoke();
        }
    }
}
