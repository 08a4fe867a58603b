/*
 * Relays the game's update event to its own listeners, but only while Time.timeScale is at least
 * 1, so they do not run when the game is paused or slowed.
 */
using System;
using Cysharp.Threading.Tasks;
using VContainer.Unity;

public class UpdateEvent : EventTemplate , IStartable , ITickable , IDisposable , IAsyncInit
{
    public void Start()
    {
    }

    public void Tick()
    {
        // 玩家在使用功能时 游戏暂停
        if (UnityEngine.Time.timeScale >= 1)
        {
            TriggerEvent();
        }
    }

    public void Dispose()
    {
        ClearListener();
    }

    public async UniTask AsyncInit()
    {
        // Hooks Tick onto GameManager's update event; Dispose later removes this event's own
        // listeners.
        GameManager.Instance.GameControlUpdateEvent.AddListener(Tick);
    }
}
