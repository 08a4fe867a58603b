/*
 * Shows a running score that drains by one every 0.1 s of scaled time and grows through AddScore
 * with a combo bonus. Each AddScore raises a combo level. Update drops that level by one each time
 * ScoreLevelReduceTime passes without a new add. The drain loop starts in Start and runs until
 * OnDestroy cancels its token.
 */
using UnityEngine;
using TMPro;
using DarkTonic.MasterAudio;
using NaughtyAttributes;
using System;
using System.Threading;
using Cysharp.Threading.Tasks;

public class NowScore : MonoBehaviour
{
    [ReadOnly][SerializeField]int nowScore;
    TextMeshProUGUI scoreText;
    public int NowScore_ { get => nowScore;}
    int addScoreLevel;
    [SerializeField] float ScoreLevelReduceTime = 3;
    [HorizontalLine(2f, color: EColor.Gray)]
    [SoundGroup]
    public string AddScoreAudio;
    float reduceLevelTimer;
    private CancellationTokenSource cts = new CancellationTokenSource();

    void Awake()
    {
        scoreText = transform.GetChild(1).GetComponent<TextMeshProUGUI>();
    }

    void Start()
    {
        ReduceScore().Forget();
    }
    /// <summary>
    /// The score stops at zero; the DeltaTime delay means that setting timeScale to 0 also halts
    /// the drain.
    /// </summary>
    async UniTaskVoid ReduceScore()
    {
        while (true)
        {
            if(nowScore>0)
             nowScore--;
            ScoreTextShow(nowScore);
            await UniTask.Delay(TimeSpan.FromSeconds(0.1f), DelayType.DeltaTime, PlayerLoopTiming.Update, cts.Token); 
        }
       
    }

    void Update()
    {
        // The timer only runs while a combo level remains. For example, level 3 with a 3 s reduce
        // time falls to 0 after about 9 s with no adds.
        if(addScoreLevel>0 )
        {
            if(reduceLevelTimer<=0)
            {
                addScoreLevel--;
                reduceLevelTimer = ScoreLevelReduceTime;
            }
            else
            {
                reduceLevelTimer -= Time.deltaTime;
            }
          
        }   
    }

    /// <summary>
    /// The bonus uses the level before it is raised, so adding 50 three times in quick succession
    /// gives 50, 150 and 250. The return value is the amount actually added, and resetting the
    /// timer restarts the decay window.
    /// </summary>
    public int AddScore(int va)
    {
        reduceLevelTimer = ScoreLevelReduceTime;
        int fva = va + addScoreLevel * 100;
        nowScore += fva;
        ScoreTextShow(nowScore);
        MasterAudio.PlaySound(AddScoreAudio);
        addScoreLevel++;
        return fva;
    }
    public void ScoreTextShow(int score_)
    {
        scoreText.text = score_.ToString();
    }
    void OnDestroy()
    {
        cts.Cancel();
    }
}
