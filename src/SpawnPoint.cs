/*
 * Repeatedly spawns a pooled effect at this object's position while it is enabled. Enabling
 * schedules a timer for delay seconds that starts the loop, and disabling cancels both the loop
 * and that pending timer. On Awake the object also registers itself with PrefabCenter.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;
using NaughtyAttributes;
using Lean.Pool;

public class SpawnPoint : MonoBehaviour
{
    [SerializeField]
    private GameObject fx;

    [SerializeField]
    [Label("生成频率")]
    private float Frequency = 0.2f;

    public float delay;

    void Awake()
    {
        PrefabCenter.Instance.RegisterPrefab(gameObject);
    }

    private CancellationTokenSource cts = new CancellationTokenSource();
    private TimeAction delayAction;

    #region >0 摆烂代码

    async UniTaskVoid Spawn()
    {
        while (true)
        {
            if (gameObject.activeSelf)
            {
                LeanPool.Spawn(fx, transform.position, Quaternion.identity, null);
            }

            // When cts is cancelled, the delay throws OperationCanceledException, which ends the
            // infinite loop.
            await UniTask.Delay(TimeSpan.FromSeconds(Frequency) , cancellationToken: cts.Token);
        }
    }

    private void OnEnable()
    {
        // A cancelled token source cannot be reset, so after a disable a new source is created
        // before the loop can start again.
        if (cts.IsCancellationRequested)
        {
            cts.Dispose();
            cts = new CancellationTokenSource();
        }
        delayAction = MyTimerAction.Instance.AddTimingAction(delay , null , () => { Spawn().Forget(); });
    }

    private void OnDisable()
    {
        cts.Cancel();
        // Removing the pending timer stops a disable that comes before delay has elapsed from
        // starting the loop later.
        MyTimerAction.Instance.RemoveTimingAction(delayAction);
    }

    private void OnDestroy()
    {
        cts.Cancel();
    }

    #endregion
}
