/*
 * On start, marks as selected each Ability among this transform's gathered children whose name is
 * in the list saved under "SelectedAbilities"; with no save, an empty list loads and nothing is
 * marked.
 */
using System.Collections.Generic;
using MMTM;
using UnityEngine;

public class AbilityJudge : MonoBehaviour
{
    void Start()
    {
        var children= MyTools.GetAllChildren(transform, 1);
        List<string> abilities = ES3.Load<List<string>>("SelectedAbilities", new List<string>());
        foreach (var child in children)
        {
            if(child.TryGetComponent(out Ability a))
            {
                if (abilities.Contains(a.AbilityName))
                {
                    a.ShowSelect();
                }
            }  
        }
    }
}
