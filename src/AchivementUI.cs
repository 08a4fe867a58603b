/*
 * Builds one UI entry per achievement goal listed in the injected manager's goal asset, showing
 * each goal's name, description and whether it is reached. Awake pulls the manager from the shared
 * container, and Start then reads it to create and fill the entries under Content.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using VContainer;
using TMPro;
public class AchivementUI : MonoBehaviour
{
    public GameObject AchiveMentPrefab;
    public Transform Content;
    [Inject]
    AchivementManager _achivementManager;
    void Awake()
    {
        // Injection runs in Awake so that _achivementManager is set before Start reads it.
        LifetimeScopeManager.Instance.Container.Inject(this);
    }
    // Start is called before the first frame update
    void Start()
    {
        foreach (var aim in _achivementManager.aimAchiveMent.allAchiveMentAim)
        {
            GameObject achivementInstance = Instantiate(AchiveMentPrefab, Content);
            achivementInstance.name = aim.UIName;
            // Child indices follow the prefab layout: child 1 holds the title text, and child 2
            // holds the badge image, whose first child is the description text.
            achivementInstance.transform.GetChild(1).GetComponent<TMP_Text>().text = aim.UIName;
            achivementInstance.transform.GetChild(2).GetChild(0).GetComponent<TMP_Text>().text = aim.aimAchiveMentData.info;

            int aimCount = aim.aimAchiveMentData.Aim;
            int curAchivement = _achivementManager.GetAchiveMent(aim.aimAchiveMentData.AchiveMentVarible);
            
            // For example, with Aim 10 a current value of 12 shows the badge, while 7 leaves it
            // hidden and appends 7 to the description.
            if (curAchivement >= aimCount)
            {
                achivementInstance.transform.GetChild(2).GetComponent<Image>().enabled = true;
            }
            else
            {
                achivementInstance.transform.GetChild(2).GetChild(0).GetComponent<TMP_Text>().text += string.Format("现在是:{0}",curAchivement);
            }
            

        }
    }
    public void GotoMenu()
    {
        SceneManager.LoadScene("Menu");
    }
}
