/*
 * An editor-created asset holds the achievement goals. Each goal pairs a display name with the
 * tracked variable key, a description and a target count.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using VContainer;
using TMPro;
[CreateAssetMenu(fileName = "AchiveMentAimData", menuName = "ScriptableObject/AimAchiveMent", order = 0)]
public class AimAchiveMent : ScriptableObject
{

    [System.Serializable]
    public struct AimAchiveMentConten
    {
        public string UIName;
        public AimAchiveMentData aimAchiveMentData;
    }

    [System.Serializable]
    public struct AimAchiveMentData
    {
        public string AchiveMentVarible;
        public string info;
        public int Aim;
    }

    public List<AimAchiveMentConten> allAchiveMentAim;

    public AimAchiveMentData GetAchiveMent(string key)
    {

        if (allAchiveMentAim == null)
        {
            return default;
        }
        else
        {
            // Because the list holds structs, FirstOrDefault returns a default entry when no name
            // matches, so the result is default data with Aim 0.
            return allAchiveMentAim.FirstOrDefault((p) =>
            {
                // Goals are matched by display name, not by the variable key.
                return p.UIName.Equals(key);
            }).aimAchiveMentData;

        }
    }
}
