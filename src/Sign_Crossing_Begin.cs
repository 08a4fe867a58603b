/*
 * Runs the kid waves at the crossing start and exposes itself as a shared instance. Start sums all
 * wave amounts into the remaining count, shows it, and starts a spawn loop. While a wave has kids
 * left, the loop spawns one every SpawnKidfrequency seconds and sends each toward beginPoint. When
 * the wave is spent and no spawned kid is still waiting to pass, the next wave is taken from the
 * front of the list. When nothing remains to spawn or pass, the loop asks GameManager to score. A
 * separate loop spawns school buses, and cancellation tokens stop both loops on destroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using Lean.Pool;
using NaughtyAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;

public class Sign_Crossing_Begin : MonoBehaviour
{
    [LabelAttribute("孩子生成频率")]
    [SerializeField]
    private float SpawnKidfrequency=0.3f;
    [SerializeField]private GameObject kid;
    [SerializeField]private GameObject SchoolBus;
    [LabelAttribute("孩子出生点")]
    [SerializeField] private Transform SpawnPoint;
    [HorizontalLine(2, color: EColor.Green)]
    [SerializeField] private Transform FrontKidJudgePoint;
    [SerializeField] private float JudgeArea;
    [FormerlySerializedAs("BeginPoint")]
    [LabelAttribute("孩子出发点")]
    [SerializeField] private Transform beginPoint;
    //所有的波
    public List<KidWave> AllKidsWave;
    //剩余子孙
    private int allKids;
    //显示剩余孩子数量的ui
    private TextMeshPro KidAmountShow;
    //当前波剩余孩子
    private int nowWaveKids;
    //当前场景里的孩子(不含车里的)
    private int willPassKids;
    public bool isArriveStop=true;
    private int _nowSchoolBus;
    
    public static Sign_Crossing_Begin instance;
    private CancellationTokenSource cts=new CancellationTokenSource();
    private CancellationTokenSource cts2=new CancellationTokenSource();
    private CancellationTokenSource cts_schoolbus=new CancellationTokenSource();
    private CancellationTokenSource cts_schoolbus2=new CancellationTokenSource();
    private void Awake()
    {
        KidAmountShow = transform.GetChild(0).GetComponent<TextMeshPro>();
        instance = this;
    }

    private void Start()
    {
        // With waves of 3 and 2, allKids starts at 5 and the display shows 5; each spawned kid
        // then lowers both numbers by one.
        if (AllKidsWave.Count > 0)
        {
            foreach (var wave in AllKidsWave)
            {
                allKids += wave.amount;
            }
        }

        SetKidAmountText(allKids);
        SpawnKid().Forget();
    }

    async UniTask SpawnKid()
    {
        // Keeps looping while kids remain to spawn or spawned kids have not yet been released by
        // ReduceKid. The first pass starts with nowWaveKids at 0, so the first wave is loaded by
        // NextWave after the 0.1 s check.
        while (allKids > 0 || willPassKids > 0)
        {
            while (nowWaveKids > 0)
            {
                await UniTask.Delay(TimeSpan.FromSeconds(SpawnKidfrequency), false, PlayerLoopTiming.Update, cts2.Token);
                SpawnAKid();
            }

            await UniTask.Delay(TimeSpan.FromSeconds(0.1f), false, PlayerLoopTiming.Update, cts.Token);
         
            // The next wave waits until every spawned kid has been counted off by ReduceKid, which
            // brings willPassKids back to 0.
            if (willPassKids == 0 && nowWaveKids == 0)
            {
                NextWave();
            }
        }

        GameManager.Instance.CalculateScore();
    }

    public async UniTask SpawnSchoolBusAbility()
    {
        while (true)
        {
            // Waits while any bus is still out, then 20 more seconds before spawning the next, so
            // this loop never has more than one bus running at a time.
            while (_nowSchoolBus > 0)
            {
                await UniTask.Delay(TimeSpan.FromSeconds(1), false, PlayerLoopTiming.Update, cts_schoolbus.Token);
            }

            await UniTask.Delay(TimeSpan.FromSeconds(20), false, PlayerLoopTiming.Update, cts_schoolbus2.Token);
            // The bus appears 5 units right of and 0.7 units below the kid spawn point, and its
            // onArrive lowers the bus count when it leaves.
            var obj = LeanPool.Spawn(SchoolBus, SpawnPoint.position+new Vector3(5,-0.7f,0), Quaternion.identity);
            var mySchoolBus = PrefabCenter.Instance.GetIntefaceComponent<SchoolBus>(obj.GetInstanceID())[0];
            mySchoolBus.Run();
            mySchoolBus.onArrive += () => { _nowSchoolBus--; };
            _nowSchoolBus++;
        }
    }
    
    private void NextWave()
    {
        if (AllKidsWave == null || AllKidsWave.Count<=0)
        {
            return;
        }
       
        nowWaveKids = AllKidsWave[0].amount;
        AllKidsWave.RemoveAt(0);
       
    }

    private void SpawnAKid()
    {
        var obj = LeanPool.Spawn(kid, SpawnPoint.position, Quaternion.identity);
        PrefabCenter.Instance.GetIntefaceComponent<Kid>(obj.GetInstanceID())[0].BeginMove(beginPoint.position);
        allKids--;
        nowWaveKids--;
        willPassKids++;
      
        SetKidAmountText(allKids);
    }

    public void ReduceKid()
    {
        willPassKids--;
        KidAmountShow.text = allKids.ToString();
    }
   public int GetNearKid()
    {
       // Candidates are layer 3 colliders (mask 1 << 3) within JudgeArea that lie left of
       // FrontKidJudgePoint; the one closest to beginPoint wins, and 0 is returned when none is
       // found.
       var array= Physics2D.OverlapCircleAll(FrontKidJudgePoint.position, JudgeArea, 1 << 3)
            .Where(p1 => p1.transform.position.x < FrontKidJudgePoint.position.x)
           .ToArray();
        if (array.Length > 0)
        {
           var mindistance = Vector2.Distance(array[0].transform.position, beginPoint.position);
           var minobj = array[0];
           foreach (var collider in array)
           {
               var now_distance = Vector2.Distance(collider.transform.position, beginPoint.position);
               if (now_distance < mindistance)
               {
                   mindistance = now_distance;
                   minobj = collider;
               }
           }
            return minobj.gameObject.GetInstanceID();
        }

        return 0;
    }

    public Vector3 BeginPoint()
    {
     return   beginPoint.position;
    }
    public void SetKidAmountText(int count)
    {
        KidAmountShow.text = count.ToString();
    }

    private void OnDrawGizmosSelected()
    {
     Gizmos.color=Color.red;
     Gizmos.DrawWireSphere(FrontKidJudgePoint.position,JudgeArea);
    }

    private void OnApplicationQuit()
    {
        instance = null;
    }

    [Serializable]
    public struct KidWave
    {
        public int amount;
    }

    private void OnDestroy()
    {
        cts.Cancel();
        cts2.Cancel();
        cts_schoolbus.Cancel();
        cts_schoolbus2.Cancel();
    }
}
