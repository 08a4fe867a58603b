/*
 * While enabled, repeatedly spawns a pooled effect at this object's position and passes the effect
 * this object's target sprite renderer through its syncLayer component. An async loop paced by
 * Frequency does the spawning, and disabling or destroying the object cancels the loop's token.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using TMPro;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Lean.Pool;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VContainer;
public class SpwnFx : MonoBehaviour
{
    [Label("生成频率"), SerializeField] private float Frequency = 0.2f;
    [SerializeField] private GameObject fx;
    [SerializeField] private SpriteRenderer aimSpriteRenderer;
    private CancellationTokenSource cts = new CancellationTokenSource();
    private void Awake()
    {
        PrefabCenter.Instance.RegisterPrefab(gameObject);
    }
    private void OnEnable()
    {
        Spawn().Forget();
    }
    private void OnDisable()
    {
        cts.Cancel();
        // A fresh source is needed because a cancelled one stays cancelled; the loop started on
        // the next OnEnable gets a token that can still run.
        cts = new CancellationTokenSource();
    }
    private async UniTaskVoid Spawn()
    {
        while (true)
        {
            if (gameObject.activeSelf)
            {
                var item = LeanPool.Spawn(fx, transform.position, Quaternion.identity);
                if (PrefabCenter.Instance.TryGetIntefaceComponent<syncLayer>(item.GetInstanceID(), out var list))
                {
                    list[0].SetSyncLayer(aimSpriteRenderer, 0);
                }
            }
            // With the default Frequency of 0.2, the loop spawns five effects per second.
            // Cancelling the token ends the loop at this await.
            await UniTask.Delay(TimeSpan.FromSeconds(Frequency), cancellationToken: cts.Token);
        }
    }
    private void OnDestroy()
    {
        cts.Cancel();
    }
}
