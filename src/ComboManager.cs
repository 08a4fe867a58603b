/*
 * Counts consecutive kills per name inside a short time window. Each SetComboKill raises the count
 * and restarts that name's countdown at momentkillMaxtime. ComboKillUpDate, hooked to UpdateEvent
 * in AsyncInit, subtracts Time.deltaTime every tick. Once a countdown goes below zero, the next
 * tick removes the entry, so a later kill starts again at 1.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using VContainer;

public class ComboManager : IAsyncInit
{
    [SerializeField] private float momentkillMaxtime = 0.3f;
    Dictionary<string, (int, float)> CombieKills = new Dictionary<string, (int, float)>();

    /// <summary>
    /// This is injected by VContainer and must be set before AsyncInit adds the listener.
    /// </summary>
    [Inject] UpdateEvent _updateEvent;

    public async UniTask AsyncInit()
    {
        _updateEvent.AddListener(ComboKillUpDate);
    }
    public int SetComboKill(string name) //反回combo數
    {
        // At 60 fps a 0.3 s window lasts about 18 frames. A second kill within it returns 2 and
        // restarts the full 0.3 s.
        if (CombieKills.TryGetValue(name, out (int combo, float time) combieKill))
        {
            (int, float) value = (combieKill.combo + 1, momentkillMaxtime);
            CombieKills[name] = value;
            MyDebug.Log($"ComboName:{name},Combo:{value.Item1}");
            return value.Item1;
        }
        else
        {
            CombieKills.Add(name, (1, momentkillMaxtime));
            return 1;
        }
    }
    public int GetComboKill(string name)
    {
        if (CombieKills.TryGetValue(name, out (int combo, float time) combieKill))
        {
            return combieKill.combo;
        }
        return 0;
    }
    void ComboKillUpDate()
    {
        // Keys are gathered first because a Dictionary cannot be changed while it is being
        // enumerated.
        List<string> haveToHandleKill = new List<string>();
        List<string> haveToRemoveKill = new List<string>();
        foreach (var item in CombieKills)
        {
            if (item.Value.Item2 > 0)
            {
                haveToHandleKill.Add(item.Key);
            }
            else if (item.Value.Item2 < 0)
            {
                haveToRemoveKill.Add(item.Key);
            }
        }

        foreach (var item in haveToHandleKill)
        {
            var kill = CombieKills[item];
            CombieKills[item] = (kill.Item1, kill.Item2 - Time.deltaTime);
        }
        foreach (var item in haveToRemoveKill)
        {
            CombieKills.Remove(item);
        }
    }
}
