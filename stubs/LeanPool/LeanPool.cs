// Stand-in for Lean Pool (Lean.Pool): a pool per prefab that keeps despawned clones for reuse.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Pool
{
    public interface IOnSpawn
    {
        void OnSpawn();
        Action onSpawn { get; set; }
        Action onSpawnClear { get; set; }
    }

    public interface IOnDespawn
    {
        void OnDespawn();
        Action onDespawn { get; set; }
        Action onDespawnClear { get; set; }
    }

    /// <summary>
    /// A plain class here, with one instance per prefab made on demand by LeanPool.Spawn; Lean
    /// Pool's own pool is a MonoBehaviour on a scene object.
    /// </summary>
    public class LeanGameObjectPool
    {
        internal static readonly Dictionary<GameObject, LeanGameObjectPool> byPrefab = new Dictionary<GameObject, LeanGameObjectPool>(ReferenceEqualityComparer.Instance);
        internal static readonly Dictionary<GameObject, LeanGameObjectPool> byClone = new Dictionary<GameObject, LeanGameObjectPool>(ReferenceEqualityComparer.Instance);

        internal GameObject prefab;
        internal readonly List<GameObject> despawned = new List<GameObject>();
        readonly List<Delayed> delayed = new List<Delayed>();

        class Delayed
        {
            public GameObject clone;
            public float left;
        }

        static LeanGameObjectPool() => Engine.OnReset += () => { byPrefab.Clear(); byClone.Clear(); };

        public static bool TryFindPoolByClone(GameObject clone, ref LeanGameObjectPool pool) => byClone.TryGetValue(clone, out pool);

        public void RemoveDelayDespawn(GameObject clone) => delayed.RemoveAll(d => ReferenceEquals(d.clone, clone));

        internal GameObject Spawn(Vector3 position, Quaternion rotation, Transform parent)
        {
            despawned.RemoveAll(c => c == null);
            GameObject clone;
            if (despawned.Count > 0)
            {
                clone = despawned[despawned.Count - 1];
                despawned.RemoveAt(despawned.Count - 1);
                clone.transform.SetParent(parent, false);
                clone.transform.position = position;
                clone.transform.rotation = rotation;
            }
            else
            {
                clone = UnityEngine.Object.Instantiate(prefab, position, rotation, parent);
                byClone[clone] = this;
            }
            clone.SetActive(true);
            foreach (var s in clone.GetComponents<IOnSpawn>())
            {
                s.OnSpawn();
                s.onSpawn?.Invoke();
                s.onSpawnClear?.Invoke();
                s.onSpawnClear = null;
            }
            return clone;
        }

        internal void Despawn(GameObject clone, float delay)
        {
            if (delay > 0)
            {
                var entry = new Delayed { clone = clone, left = delay };
                delayed.Add(entry);
                Engine.AddWait(() =>
                {
                    if (clone == null || !delayed.Contains(entry)) return true;
                    if ((entry.left -= Time.deltaTime) > 0) return false;
                    delayed.Remove(entry);
                    Despawn(clone, 0);
                    return true;
                });
                return;
            }
            if (despawned.Contains(clone)) return;
            RemoveDelayDespawn(clone);
            foreach (var d in clone.GetComponents<IOnDespawn>())
            {
                d.OnDespawn();
                d.onDespawn?.Invoke();
                d.onDespawnClear?.Invoke();
                d.onDespawnClear = null;
            }
            clone.SetActive(false);
            despawned.Add(clone);
        }
    }

    public static class LeanPool
    {
        public static GameObject Spawn(GameObject prefab) => Spawn(prefab, prefab.transform.position, prefab.transform.rotation, null);

        public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation) => Spawn(prefab, position, rotation, null);

        public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent)
        {
            // A null prefab throws here, since the dictionary rejects null keys; Lean Pool logs an
            // error and returns null instead.
            if (!LeanGameObjectPool.byPrefab.TryGetValue(prefab, out var pool))
                LeanGameObjectPool.byPrefab[prefab] = pool = new LeanGameObjectPool { prefab = prefab };
            return pool.Spawn(position, rotation, parent);
        }

        public static void Despawn(GameObject clone, float delay = 0)
        {
            if (clone == null) return;
            if (LeanGameObjectPool.byClone.TryGetValue(clone, out var pool)) pool.Despawn(clone, delay);
            else UnityEngine.Object.Destroy(clone, delay);
        }
    }
}
