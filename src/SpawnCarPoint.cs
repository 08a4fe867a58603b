/*
 * Spawns pooled cars at random intervals onto this object's DOTweenPath, picking prefabs by weight
 * and capping how many are live. Each spawn raises a counter that the car's despawn callback
 * lowers again. Cancelling the token in OnDestroy ends the spawn loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Lean.Pool;
using GARMERO.MyTools;
using NaughtyAttributes;
using UnityEngine;

public class SpawnCarPoint : MonoBehaviour
{
	[Label("汽车生成随机时间范围")] [SerializeField] private Vector2 SpawnRandomTime = new Vector2(3f, 10f);
	[Label("一条道最多多少车")] public int maxCarCount = 10;
	[Label("要生成的车")] [SerializeField] public List<WillSpawnCar> allcar;
	[Serializable]
	public struct WillSpawnCar
	{
		public GameObject car;
		public float weight;
		public float speedScale;
	}
	DOTweenPath doTweenPath;
	int currentCarCount;
	private CancellationTokenSource cts = new CancellationTokenSource();
	[SerializeField] [MinMaxSlider(-20, 20)] [Label("大小改变范围区间")]
	private Vector2 ScaleLineRange;

	void Awake()
	{
		doTweenPath = GetComponent<DOTweenPath>();
	}

	void Start()
	{
		SpawnCar().Forget();
		// SpawnCar has already yielded at its first delay, so the count is zero before any check.
		currentCarCount = 0;
	}

	async UniTaskVoid SpawnCar()
	{
		while (true)
		{
			try
			{
				await UniTask.Delay(TimeSpan.FromSeconds(UnityEngine.Random.Range(SpawnRandomTime.x, SpawnRandomTime.y)),
					DelayType.DeltaTime, PlayerLoopTiming.Update, cts.Token);
				if (currentCarCount < maxCarCount)
				{
					// Weights are read in allcar order, so the returned index selects from the
					// same list.
					int randomIndex = MyMath.GetRandomFromWeights(UnityEngine.Random.Range(-1000, 1000), allcar.Select(p => p.weight).ToArray());
					var r = LeanPool.Spawn(allcar[randomIndex].car, transform.position, Quaternion.identity)
						.GetComponent<Car>();
					// Only the first DynamicScale found for the car's instance ID receives the
					// scale range.
					if (PrefabCenter.Instance.TryGetIntefaceComponent(r.gameObject.GetInstanceID(), out List<DynamicScale> allObjs))
					{
						allObjs[0].SetDynamicScaleLine(ScaleLineRange);
					}

					r.BeginMove(doTweenPath, allcar[randomIndex].speedScale);
					r.onDespawnClear += () => { currentCarCount--; };
					currentCarCount++;
				}
			}
			catch (OperationCanceledException)
			{
				// OnDestroy cancels the token, so the pending delay throws and the loop exits.
				break;
			}
		}
	}

	private void OnDestroy()
	{
		cts.Cancel();
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		// The lines sit at world height ScaleLineRange.x (green) and .y (red), ignoring this
		// object's position.
		Gizmos.DrawLine(Vector3.left * 10 + Vector3.up * ScaleLineRange.x, Vector3.right * 10 + Vector3.up * ScaleLineRange.x);
		Gizmos.color = Color.red;
		Gizmos.DrawLine(Vector3.left * 10 + Vector3.up * ScaleLineRange.y, Vector3.right * 10 + Vector3.up * ScaleLineRange.y);
	}
}
