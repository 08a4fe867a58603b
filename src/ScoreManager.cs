/*
 * On Start, finds the objects named "AimScore" and "NowScore", sets the target to aimScore and
 * gives the current score 1000 points. That first AddScore also raises the combo level and plays
 * the add sound.
 */
using UnityEngine;
using NaughtyAttributes;
public class ScoreManager : MonoBehaviour
{
    [ReadOnly] public AimScore _aimScore;
    [ReadOnly] public NowScore _nowScore;
    [Label("目标分数")]
    public int aimScore;
    void Start()
    {
        _aimScore = GameObject.Find("AimScore").GetComponent<AimScore>();
        _nowScore = GameObject.Find("NowScore").GetComponent<NowScore>();
        _aimScore.SetAimScore(aimScore);
        _nowScore.AddScore(1000);
    }

}
