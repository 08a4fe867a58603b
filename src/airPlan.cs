/*
 * Gives a pooled aircraft a random vertical drift each time it spawns. Coroutines fire a "missile"
 * effect after three seconds and return the aircraft to the pool after eight.
 */
using Lean.Pool;
using UnityEngine;

public class airPlan : MonoBehaviour , IOnSpawn
{
    private FxManager _fxManager;
    private MoveMent  _moveMent;

    void Awake()
    {
        _moveMent  = GetComponent<MoveMent>();
        _fxManager = GetComponent<FxManager>();
    }

    #region >0 对象池

    public void OnSpawn()
    {
        StartCoroutine(SpawnMissile());
        StartCoroutine(Despawns());
        // Keeps the horizontal direction but replaces the vertical part with a random value
        // between -0.6 and 0.6.
        _moveMent.SetDirection(new Vector2(_moveMent.Direction.x , Random.Range(-0.6f , 0.6f)));
    }

    private System.Collections.IEnumerator SpawnMissile()
    {
        yield return new WaitForSeconds(3);
        _fxManager.SpawnFx("missile");
    }

    private System.Collections.IEnumerator Despawns()
    {
        yield return new WaitForSeconds(8);
        // Despawning deactivates the object, and Unity stops any of its coroutines that are still
        // running.
        LeanPool.Despawn(gameObject);
    }

    public System.Action onSpawn { get; set; }
    public System.Action onSpawnClear { get; set; }

    #endregion
}
