/*
 * Lets an object be parented to a holder and later released, raising a UnityEvent for each. If
 * holding lifted the object, release puts it back at its old height. Dying detaches it from any
 * parent, and despawning from the Lean pool resets the hold flags.
 */
using UnityEngine;
using UnityEngine.Events;
using Lean.Pool;
public class CanBeHold : MonoBehaviour , IOnDespawn
{
    public UnityEvent OnBeHold;
    public UnityEvent OnBeRelease;
    float holdPosyStore;
    bool posset;
    private bool isHold = false;
    public bool IsHold { get => isHold;}
    Health _health;
    void Awake()
    {
        _health = GetComponent<Health>();
        _health.OnDie += () =>
        {
            transform.parent = null;
        };
    }
    public void BeHold(Transform par)
    {

        OnBeHold?.Invoke();
        transform.parent = par;
        // The object is lifted only when it sits below the holder: for example an object at y 1.0
        // under a holder at y 2.0 moves to 2.2 and 1.0 is kept for release.
        if (transform.position.y < par.position.y)
        {
            holdPosyStore = transform.position.y;
            transform.position = par.position + Vector3.up * 0.2f;
            posset = true;
        }
        isHold = true;
    }
    public void BeRelease()
    {
        // With no parent the call returns early, so a repeated release or one after death raises
        // no event.
        if (transform.parent == null ) return;
        OnBeRelease?.Invoke();
        transform.parent = null;
        
        if (posset == true)
        {
            transform.position = new Vector3(transform.position.x, holdPosyStore, transform.position.z);
            posset = false;
        }
        isHold = false;
    }

    public System.Action onDespawn { get; set; }
    public System.Action onDespawnClear { get; set; }

    public void OnDespawn()
    {
        isHold = false;
        posset = false;
    }
}
