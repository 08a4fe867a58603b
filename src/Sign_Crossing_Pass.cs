/*
 * Counts kids crossing the finish trigger. Each object on a judgeAim layer counts once per
 * instance id: it raises and shows the passed count, adds 100 to the score, and spawns a popup
 * that shows what AddScore returns for 2 seconds. RemovePassedKid forgets an id, so the same
 * pooled object can count again.
 */
using System;
using System.Collections.Generic;
using Lean.Pool;
using NaughtyAttributes;
using TMPro;
using UnityEngine;

public class Sign_Crossing_Pass : MonoBehaviour
{
    private TextMeshPro KidPassedAmountShow;
    private int passedCount=0;
    [SerializeField] private LayerMask judgeAim;
    private List<int> passedKids;
    public static Sign_Crossing_Pass instance;
    private ScoreManager scoreManager;
    [HorizontalLine(2,color:EColor.Orange)]
    public GameObject ScoreShowFx;
    private void Awake()
    {
        KidPassedAmountShow = transform.GetChild(0).GetComponent<TextMeshPro>();
        scoreManager = GameObject.Find("ScoreManager").GetComponent<ScoreManager>();
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // passedKids is built in Start, after Awake, so trigger checks and RemovePassedKid depend
        // on Start having already run.
        passedKids = new List<int>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if ((judgeAim.value&(1 << other.gameObject.layer))!=0)
        {
           var instanceid = other.gameObject.GetInstanceID();
           // The id list keeps a kid from counting twice while it stays in the trigger or
           // re-enters it.
           if (!passedKids.Contains(instanceid))
           {
               PassAKid(instanceid);
           }
        }
    }

    public void PassAKid(int instanceid)
    {
        passedKids.Add(instanceid);
        passedCount++; ShowPassedCount(passedCount);
        
        var obj= LeanPool.Spawn(ScoreShowFx);

        PrefabCenter.Instance.GetIntefaceComponent<ScoreShow>(obj.gameObject.GetInstanceID())[0]
            .SetShowScore(transform.position, scoreManager._nowScore.AddScore(100) + "", 2f, 2f, Vector2.up, Color.white);

    }

    public void RemovePassedKid(int instanceid)
    {
        passedKids.Remove(instanceid);
    }
    void ShowPassedCount(int co)
    {
        
        KidPassedAmountShow.text = co.ToString();
    }
    private void OnApplicationQuit()
    {
        instance = null;
    }
}
