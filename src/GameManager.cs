using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public EventTemplate GameControlUpdateEvent = new EventTemplate();
    [SerializeField] MessageBox messageBox;

    public bool Pause
    {
        get => Time.timeScale == 0;
        set => Time.timeScale = value ? 0 : 1;
    }

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        GameControlUpdateEvent.TriggerEvent();
    }

    // The level's end: won when the score reached the aim.
    public void CalculateScore()
    {
        var score = GameObject.Find("ScoreManager").GetComponent<ScoreManager>();
        int now = score._nowScore.NowScore_;
        int aim = score._aimScore.AimScore_;
        Debug.Log($"Level end: score {now}, aim {aim}");
        if (now >= aim)
        {
            messageBox.Show($"Win! Score:{now}", 3f, Color.green);
        }
        else
        {
            messageBox.Show($"Lose! Score:{now}/{aim}", 3f, Color.red);
        }
    }
}
