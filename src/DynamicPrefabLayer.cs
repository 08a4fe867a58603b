using UnityEngine;

public class DynamicPrefabLayer : MonoBehaviour
{
    private Renderer[] renderers;
    private bool isSelect = true;
    private Renderer[] Renderers => renderers ??= GetComponentsInChildren<Renderer>(true);

    public void SetLayerSelectEnable(bool va)
    {
        isSelect = va;
    }

    public void SetSortingLayer(string layer)
    {
        foreach (var r in Renderers)
        {
            r.sortingLayerName = layer;
        }
    }

    public void SetSortingOrder(int order)
    {
        foreach (var r in Renderers)
        {
            r.sortingOrder = order;
        }
    }

    void Update()
    {
        // Lower y gets a higher order, so it is drawn in front.
        if (isSelect)
        {
            SetSortingOrder(-(int)(transform.position.y * 100));
        }
    }
}
