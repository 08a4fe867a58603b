using System;
using Lean.Pool;
using UnityEngine;

public class Health : MonoBehaviour, IHealth, IOnSpawn
{
    [SerializeField] private float maxHealth = 1;
    // Seconds after death before the object goes back to its pool; 0 keeps the body.
    [SerializeField] private float despawnDelay;
    private float currentHealth;
    private bool isGod;
    private bool isDie;
    public float MaxHealth => maxHealth;
    public float CurrentHealth => currentHealth;
    public bool IsDie => isDie;
    public event Action OnDie;
    public Action onSpawn { get; set; }
    public Action onSpawnClear { get; set; }

    void Awake()
    {
        currentHealth = maxHealth;
    }

    public void SetGod(bool va)
    {
        isGod = va;
    }

    public void OnSpawn()
    {
        currentHealth = maxHealth;
        isDie = false;
        isGod = false;
    }

    public bool Dodelta(float damage)
    {
        if (isGod || isDie)
        {
            return false;
        }
        currentHealth = Mathf.Max(currentHealth - damage, 0);
        if (currentHealth <= 0)
        {
            isDie = true;
            OnDie?.Invoke();
            if (despawnDelay > 0)
            {
                LeanPool.Despawn(gameObject, despawnDelay);
            }
        }
        return true;
    }
}
