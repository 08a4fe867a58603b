using System;
using System.Collections.Generic;
using Lean.Pool;
using UnityEngine;

public class FxManager : MonoBehaviour
{
    [Serializable]
    public struct Fx
    {
        public string name;
        public GameObject prefab;
    }

    [SerializeField] private List<Fx> allFx;

    public void SpawnFx(string name)
    {
        int i = allFx.FindIndex(p => p.name == name);
        if (i < 0)
        {
            Debug.LogError($"FxManager {gameObject.name}: no fx {name}");
            return;
        }
        LeanPool.Spawn(allFx[i].prefab, transform.position, Quaternion.identity);
    }
}
