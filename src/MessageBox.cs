using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class MessageBox : MonoBehaviour
{
    public       TMP_Text        _tmpText; // 用来显示信息
    private      TimeNoScaleAction _timeNoScaleAction;

    // {显示函数}
    public void Show(string content , float duration = 1f , Color color = default)
    {
        // Pauses the game while shown. Only the timer callback below clears the pause.
        GameManager.Instance.Pause = true;
        gameObject.SetActive(true);
        _tmpText.text     = content;
        // Color is applied as given, and default(Color) has alpha 0.
        _tmpText.color    = color;
        // The handle is kept so Close can cancel the pending timer.
        _timeNoScaleAction = MyTimerAction.Instance.AddNoScaleTimeAction(duration , () =>
        {
            GameManager.Instance.Pause = false;
            gameObject.SetActive(false);
            _tmpText.color = Color.white;
        });
    }

    public void Close()
    {
        gameObject.SetActive(false);
        _tmpText.color = Color.white;
        MyTimerAction.Instance.RemoveNoScaleTimeAction(_timeNoScaleAction);
    }
}
