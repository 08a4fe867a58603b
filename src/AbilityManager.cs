/*
 * Keeps a list of chosen ability names saved with ES3 under the key "SelectedAbilities". Callers
 * can toggle names in or out up to a cap, and the saved names are applied to the object tagged
 * Player. Awake either overwrites the saved list with an empty one (when ClearAbility is set) or
 * loads it and sets the counter to its size. Start then runs AppendAbilities, which does nothing
 * when ClearAbility is set or isApendAbility is off. AddAAbility changes only the in-memory list,
 * so SaveAbility must be called for a change to persist.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using NaughtyAttributes;
/// <summary>
/// 能力管理器
/// </summary>
public class AbilityManager : MonoBehaviour
{
    public List<AbilityCard> AbilityCards;
    [ReadOnly][SerializeField]private List<string> SelectedAbilities;
    [Label("清除所有能力")]
    [SerializeField]bool ClearAbility;
    [HideIf("ClearAbility")]
    [Label("添加能力")]
    public bool isApendAbility;
    /// <summary>
    /// Count of selected names, kept in step with SelectedAbilities and checked against
    /// canSelectAbility in AddAAbility.
    /// </summary>
    public int nowSelcetAbility;
    [SerializeField]int canSelectAbility = 1;
    void Awake()
    {
        // When clearing, only the saved data is emptied; SelectedAbilities itself is not reloaded
        // here.
        if(ClearAbility)
        {
            ES3.Save<List<string>>("SelectedAbilities",new List<string>());
            nowSelcetAbility = 0;
        }
        else
        {
            LoadAbility();
            nowSelcetAbility = SelectedAbilities.Count;
        }
       
    }
    void Start()
    {
        AppendAbilities();
    }
    public void AppendAbilities()
    {
        if(!ClearAbility)
        {
            if (isApendAbility)
            {
                // The Player's instance ID is the key passed to PrefabCenter, and index 0 takes
                // the first component it returns.
                var container = GameObject.FindWithTag("Player").GetInstanceID();
                var man = PrefabCenter.Instance.GetIntefaceComponent<Man>(container)[0];
                var playerInputState = PrefabCenter.Instance.GetIntefaceComponent<PlayerInputState>(container)[0];
                foreach (var ability in SelectedAbilities)
                {
                    MyDebug.Log("实现能力:" + ability);
                    // A name that matches no case is logged and otherwise skipped; "Strong"
                    // replaces man.OnGetAttack rather than adding to it.
                    switch (ability)
                    {
                        case "Speed":
                            man.AddMoveSpeed(10);
                            break;
                        case "Strong":
                            man.OnGetAttack = man.StrongGetAttack;
                            break;
                        case "SchoolBus":
                            Sign_Crossing_Begin.instance.SpawnSchoolBusAbility().Forget();
                            break;
                        case "Rivive":
                            man.CanReviveKid();
                            break;
                        case "Throw":
                            man.CanThrow();
                            break;
                        case "Hold":
                            man.CanHold();
                            break;

                    }
                }
            }
        }
     
    }
    /// <summary>
    /// Works as a toggle. A name not in the list is added only while the count is below
    /// canSelectAbility (default 1, so a second different name is refused), and a name already
    /// present is removed. Returns true only when a name was added, so both a removal and a refusal
    /// return false.
    /// </summary>
    public bool AddAAbility(string abilityName)
    {
        if (!SelectedAbilities.Contains(abilityName) )
        {
            if(nowSelcetAbility < canSelectAbility)
            {
                nowSelcetAbility++;
                SelectedAbilities.Add(abilityName);
                return true;
            }
        }
        else
        {
            SelectedAbilities.Remove(abilityName);
            nowSelcetAbility--;
            return false;
        }
        return false;
    }
    public void SaveAbility()
    {
        ES3.Save<List<string>>("SelectedAbilities", SelectedAbilities);
    }
    /// <summary>
    /// Falls back to an empty list when the key is missing; the counter is not updated here, which
    /// Awake does itself.
    /// </summary>
    public List<string> LoadAbility()
    {
        SelectedAbilities = ES3.Load<List<string>>("SelectedAbilities", new List<string>());
        return SelectedAbilities;
    }
}
