/*
 * Stores a target score and shows it as text on this object's second child, which must carry a
 * TextMeshProUGUI.
 */
using UnityEngine;
using TMPro;
using NaughtyAttributes;
public class AimScore : MonoBehaviour
{
    [ReadOnly][SerializeField] int aimscore;
    TextMeshProUGUI aimscoreText;
    public int AimScore_ { get => aimscore;}

    void Awake()
    {
        aimscoreText = transform.GetChild(1).GetComponent<TextMeshProUGUI>();
    }

    public void SetAimScore(int va)
    {
        aimscore = va;
        AimScoreShow(aimscore);
    }
    /// <summary>
    /// Updates the display only; the stored aimscore is left unchanged.
    /// </summary>
    public void AimScoreShow(int va)
    {
        aimscoreText.text = va.ToString(); ;
    }


}
