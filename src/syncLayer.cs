/*
 * Each frame copies the target SpriteRenderer's sorting layer to this Renderer, with order set to
 * the target's plus offset; e.g. target order 5, offset -1 gives 4.
 */
using UnityEngine;

public class syncLayer : MonoBehaviour
{
    private SpriteRenderer aim;
    private int offset;
    private Renderer _renderer;

    void Awake()
    {
        _renderer = GetComponent<Renderer>();
    }

    public void SetSyncLayer(SpriteRenderer aim_, int offset_)
    {
        aim = aim_;
        offset = offset_;
    }

    void Update()
    {
        if (aim == null)
        {
            return;
        }
        _renderer.sortingLayerName = aim.sortingLayerName;
        _renderer.sortingOrder = aim.sortingOrder + offset;
    }
}
