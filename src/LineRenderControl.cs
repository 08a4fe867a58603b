/*
 * Ties the TrailRenderer to this object's active state and clears its points on disable, so a
 * re-enabled object starts with no old trail.
 */
using UnityEngine;

public class LineRenderControl : MonoBehaviour
{
    TrailRenderer _lineRenderer;
    void Awake()
    {
        _lineRenderer = GetComponent<TrailRenderer>();
    }

    void OnEnable()
    {
        _lineRenderer.enabled = true;
    }

    private void OnDisable()
    {
        _lineRenderer.enabled = false;
        _lineRenderer.Clear();
    }
}
