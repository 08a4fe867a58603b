/*
 * Keeps one lazily created registry of GameObjects keyed by instance ID, so code holding only the
 * ID can find the object or its components of type T later.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrefabCenter
{
    private static PrefabCenter instance;
    public static PrefabCenter Instance => instance ??= new PrefabCenter();
    private readonly Dictionary<int, GameObject> objs = new Dictionary<int, GameObject>();

    public void RegisterPrefab(GameObject go)
    {
        objs[go.GetInstanceID()] = go;
    }

    public GameObject GetGameObj(int id)
    {
        objs.TryGetValue(id, out var go);
        if (go == null)
        {
            // Destroyed objects are forgotten.
            objs.Remove(id);
            return null;
        }
        return go;
    }

    public List<T> GetIntefaceComponent<T>(int id)
    {
        var go = GetGameObj(id);
        // A missing or destroyed object yields an empty list, never null.
        return go == null ? new List<T>() : new List<T>(go.GetComponents<T>());
    }

    public bool TryGetIntefaceComponent<T>(int id, out List<T> list)
    {
        list = GetIntefaceComponent<T>(id);
        return list.Count > 0;
    }
}
