/*
 * When enabled with a positive DeSpawnTime, schedules this object's return to the pool.
 */
using Lean.Pool;
using UnityEngine;

public class DelayDeSpawn : MonoBehaviour
{
	public float DeSpawnTime;
	void OnEnable()
	{
		if (DeSpawnTime > 0f)
		{
			MyTimerAction.Instance.AddTimingAction(DeSpawnTime, null, DeSpawn);
		}
	}

	public void DeSpawn()
	{
		LeanPool.Despawn(gameObject);
	}
}
