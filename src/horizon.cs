/*
 * Each frame, moves every listed renderer to one of two sorting layers depending on whether this
 * object is below a horizontal world y line. The line is also drawn as a red gizmo.
 */
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;
public class horizon : MonoBehaviour
{
    [InfoBox("地平线", EInfoBoxType.Normal)]
    [SerializeField]
    float horizonLiney;
    [SortingLayer]
    public int BackSortingLayer;
    [SortingLayer]
    public int FrontSortingLayer;
    [SerializeField]List<Renderer>SelectRenders;
    // Update is called once per frame
    void Update()
    {
        // Only strictly below counts as back: with the line at 0, y -0.1 gives BackSortingLayer
        // and y 0 gives FrontSortingLayer. Layers are reassigned every frame even when unchanged.
        if(transform.position.y < horizonLiney)
        {
            foreach(var re in SelectRenders)
            {
                re.sortingLayerID = BackSortingLayer;
            }
        }
        else
        {
            foreach (var re in SelectRenders)
            {
                re.sortingLayerID = FrontSortingLayer;
            }
        }
    }
    /// <summary>
    /// The line spans x -10 to 10 regardless of the object's position.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(Vector3.left * 10 + Vector3.up * horizonLiney, Vector3.right * 10 + Vector3.up * horizonLiney);
    }
}
