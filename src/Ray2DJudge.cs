/*
 * Holds named ray setups edited in the inspector and casts the chosen one from the object's
 * position, returning the first Physics2D hit in its layers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Ray2DJudge : MonoBehaviour
{
    [Serializable]
    public struct RayData
    {
        public string name;
        public Vector2 offset;
        public Vector2 direction;
        public float distance;
        public LayerMask layer;
    }

    [SerializeField] private List<RayData> rays;

    // An unknown name hits nothing.
    public RaycastHit2D GetHit(string name)
    {
        int i = rays.FindIndex(p => p.name == name);
        if (i < 0)
        {
            return default;
        }
        var r = rays[i];
        // The offset is added in world units, unaffected by the object's rotation or scale.
        return Physics2D.Raycast((Vector2)transform.position + r.offset, r.direction, r.distance, r.layer);
    }
}
