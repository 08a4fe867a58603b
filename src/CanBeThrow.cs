/*
 * Throws a Rigidbody2D with a single force and counts it as landed once it drops below its launch
 * height, then locks it in place. While it is airborne, layer selection on any DynamicPrefabLayer
 * is switched off.
 */
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.Events;

public class CanBeThrow : MonoBehaviour
{
    Rigidbody2D _rigidbody2D;
    public float Strenth = 100;
    public Vector2 Direction;
    DynamicPrefabLayer _dynamicPrefabLayer;
    bool isSky;
    public bool IsSky { get => isSky;}

    public  UnityEvent OnThrowEvent;
    public  UnityEvent OnArriveGroundEvent;
    float fly_begin_y;
    void Awake()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
        _dynamicPrefabLayer = GetComponent<DynamicPrefabLayer>();
    }
    /// <summary>
    /// dir scales only the horizontal part: with dir -1, Direction (2, 3) and Strenth 100 the force
    /// is (-200, 300). Constraints are cleared first so the force can move the body.
    /// </summary>
    public void BeThrow(float dir)
    {
        OnThrowEvent?.Invoke();
        isSky = true;
        fly_begin_y = transform.position.y;
        _dynamicPrefabLayer?.SetLayerSelectEnable(false);
        _rigidbody2D.constraints = RigidbodyConstraints2D.None;
        _rigidbody2D.AddForce(new Vector2(dir * Direction.x, Direction.y) * Strenth);
    }
    void Update()
    {
        // Landing is judged by y alone; a throw with no upward motion counts as landed on the
        // first frame it dips below its start height.
        if(isSky && transform.position.y < fly_begin_y)
        {
            OnArriveGroundEvent?.Invoke();
            isSky = false;
            _dynamicPrefabLayer?.SetLayerSelectEnable(true);
            // Freezing both positions and rotation keeps the body where it landed until the next
            // BeThrow frees it.
            _rigidbody2D.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
        }    
    }
}
