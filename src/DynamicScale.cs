/*
 * Scales the object uniformly by its height between two horizontal y lines, using its starting x
 * scale as maxScale. Each pool spawn restores the on/off switch to its value at Awake.
 */
using UnityEngine;
using NaughtyAttributes;
using System;
using Lean.Pool;

public class DynamicScale : MonoBehaviour , IOnSpawn
{
    [Label("开启")][SerializeField] bool isAutoScale;
    bool isAutoScaleStore;
    [SerializeField] float maxScale;
    [ShowIf("isAutoScale")]
    [Label("大小改变范围区间")]
    [MinMaxSlider(-20f, 20f)][SerializeField] Vector2 ScaleLineRange;
    void Awake()
    {
        maxScale = transform.localScale.x;
        isAutoScaleStore = isAutoScale;
    }
    public void SetDynamicScale(bool va)
    {
        isAutoScale = va;
    }
    public void SetDynamicScaleLine(Vector2 line)
    {
        ScaleLineRange = line;
    }
    void Update()
    {
        if (isAutoScale)
        {
            // The scale is |y − range.y| / |range.x − range.y| × maxScale. With range (-5, 5) and
            // maxScale 2, y 0 gives 5/10 × 2 = 1, y -5 gives 2 and y 5 gives 0. The value is not
            // clamped, so below the lower line it grows past maxScale.
            transform.localScale = Vector3.one * (Mathf.Abs(ScaleLineRange.y - transform.position.y) / Mathf.Abs(ScaleLineRange.x - ScaleLineRange.y) * maxScale);
        }
    }
    void OnDrawGizmos()
    {
        if (isAutoScale)
        {
            Gizmos.color = Color.green;
            // Both lines run from x -10 to x 10 in world space, whatever the object's x.
            Gizmos.DrawLine(Vector3.left * 10 + Vector3.up * ScaleLineRange.x, Vector3.right * 10 + Vector3.up * ScaleLineRange.x);
            Gizmos.DrawLine(Vector3.left * 10 + Vector3.up * ScaleLineRange.y, Vector3.right * 10 + Vector3.up * ScaleLineRange.y);

        }
    }

    public System.Action onSpawn { get; set; }
    public System.Action onSpawnClear { get; set; }

    public void OnSpawn()
    {
        isAutoScale = isAutoScaleStore;
    }
}
