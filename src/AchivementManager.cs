/*
 * Keeps string-keyed achievement counters that ES3 loads in AsyncInit and writes back only when
 * SaveAchiveMent is called, alongside a target-data asset loaded from Resources. GetAchiveMent and
 * SetAchiveMent each add a missing key at 0 first, so even a read creates an entry that the next
 * save stores.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using VContainer;

public class AchivementManager : IAsyncInit
{
    //GetAchiveMent 取得
    //SetAchiveMent 增加1個

    private GettedAchiveMent gettedAchiveMent;
    public AimAchiveMent aimAchiveMent;

    public void SaveAchiveMent()
    {
        ES3.Save("achivement", gettedAchiveMent);
    }

    public async UniTask AsyncInit()
    {
        gettedAchiveMent = ES3.Load<GettedAchiveMent>("achivement", default(GettedAchiveMent));
        if (gettedAchiveMent.allAchive == null) gettedAchiveMent = new();
        aimAchiveMent = Resources.Load<AimAchiveMent>("AchiveMent/AchiveMentAimData_Copy");
    }

    public int GetAchiveMent(string key)
    {
        // The dictionary can still be null here after loading, so it is created on first use
        // rather than relying on AsyncInit.
        if (gettedAchiveMent.allAchive == null)
        {
            gettedAchiveMent.allAchive = new Dictionary<string, int>();
        }
        if (gettedAchiveMent.allAchive.ContainsKey(key) == false)
        {
            gettedAchiveMent.allAchive.Add(key, 0);
        }
        return gettedAchiveMent.allAchive[key];
    }
    public int SetAchiveMent(string key, int value = -1)//如果value不填則是+1
    {
        if (gettedAchiveMent.allAchive == null)
        {
            gettedAchiveMent.allAchive = new Dictionary<string, int>();
        }
        if (gettedAchiveMent.allAchive.ContainsKey(key) == false)
        {
            gettedAchiveMent.allAchive.Add(key, 0);
        }
        // -1 means increment, so passing -1 explicitly also adds one. For example, a counter at 4
        // becomes 5 with SetAchiveMent(key), or 10 with SetAchiveMent(key, 10).
        if (value == -1)
            gettedAchiveMent.allAchive[key]++;
        else
        {
            gettedAchiveMent.allAchive[key] = value;
        }
        return gettedAchiveMent.allAchive[key];
    }
    public struct GettedAchiveMent
    {
        public Dictionary<string, int> allAchive;
    }
}
