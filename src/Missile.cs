/*
 * Moves nothing itself: each frame it checks whether the object has dropped below a set height,
 * and if so it plays the "BoomFxCircle" effect through its FxManager and returns itself to the
 * Lean pool. The isboom flag stops this from running twice, and OnSpawn clears the flag so a
 * pooled object can explode again.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using Lean.Pool;
using UnityEngine;

public class Missile : MonoBehaviour , IOnSpawn,IOnDespawn
{
    [SerializeField]
    float endy;

    [SerializeField]
    bool isboom;
    private FxManager _fxManager;

    void Awake()
    {
        _fxManager = GetComponent<FxManager>();
    }
    void Update()
    {
        if(transform.position.y < endy && !isboom)
        {
            // The set flag blocks further frames from spawning another effect or despawning again
            // before the object goes inactive.
            _fxManager.SpawnFx("BoomFxCircle");
            isboom = true;
            LeanPool.Despawn(gameObject);
        }
    }

    #region >0调试代码
        private void OnDrawGizmos()
        {
            // In the editor, this draws a yellow horizontal line from x -10 to x 10 at height
            // endy, showing where the explosion triggers.
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(Vector3.left * 10 + Vector3.up * endy, Vector3.right * 10 + Vector3.up * endy);
        }
    #endregion
    public void OnSpawn()
    {
        isboom = false;
    }

    public System.Action onSpawn { get; set; }
    public System.Action onSpawnClear { get; set; }

    public void OnDespawn()
    {
    }

    public System.Action onDespawn { get; set; }
    public System.Action onDespawnClear { get; set; }

    private CancellationTokenSource cts = new CancellationTokenSource();

    private void OnDestroy()
    {
        cts.Cancel();
    }
}
