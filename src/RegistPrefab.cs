/*
 * Registers its own GameObject with PrefabCenter.Instance when Unity calls Awake.
 */
using UnityEngine;

public class RegistPrefab : MonoBehaviour
{
    void Awake()
    {
        PrefabCenter.Instance.RegisterPrefab(gameObject);
    }
}
