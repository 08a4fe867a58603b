/*
 * Relays the game's update event to its own listeners on every tick, whatever Time.timeScale is,
 * so they keep running during pauses.
 */
using System;
using Cysharp.Threading.Tasks;
using VContainer.Unity;

public class UpdateNoTimeScaleEvent : EventTemplate , IStartable , ITickable , IDisposable , IAsyncInit
{
    public void Start()
    {
    }

    public void Tick()
    {
        // 不受暂停影响
        TriggerEvent();
    }

    public void Dispose()
    {
        ClearListener();
    }

    public async UniTask AsyncInit()
    {
        // Tick is subscribed here, so the listeners fire only after AsyncInit has run.
        GameManager.Instance.GameControlUpdateEvent.AddListener(Tick);
    }
}
