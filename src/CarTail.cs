/*
 * Makes a pooled trail object lag behind this object: every frame it records position, sorting
 * layer and order, then moves the trail to the entry recorded posOffset frames earlier.
 */
using Lean.Pool;
using UnityEngine;

public class CarTail : MonoBehaviour
{
	public GameObject followObj;
	public Renderer aimRender;
	public int posOffset;
	System.Collections.Generic.List<(Vector3, string, int)> beforeposes;
	DynamicPrefabLayer trail;
	Car car;
	public int sortingOrderOffset;

	void Start()
	{
		beforeposes = new System.Collections.Generic.List<(Vector3, string, int)>();
		trail = LeanPool.Spawn(followObj, transform.position, Quaternion.identity).GetComponent<DynamicPrefabLayer>();
		trail.SetLayerSelectEnable(false);
	}
	void Update()
	{
		beforeposes.Add((transform.position, aimRender.sortingLayerName, aimRender.sortingOrder));
		if (beforeposes.Count > 0)
		{
			// The index is clamped into the list, so with posOffset 5 and three entries, 3-5=-2
			// becomes 0.
			var (pos, layer, sortingOrder) = beforeposes[Mathf.Clamp(beforeposes.Count - posOffset, 0, beforeposes.Count - 1)];
			trail.transform.position = pos;
			trail.SetSortingLayer(layer);
			// The upper bound keeps the trail at least one order below the target's current order
			// plus the offset.
			int targetOrderIndex = Mathf.Clamp(sortingOrder + sortingOrderOffset, -36666, aimRender.sortingOrder + sortingOrderOffset - 1);
			trail.SetSortingOrder(targetOrderIndex);
		}
	}
}
