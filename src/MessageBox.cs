using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class MessageBox : MonoBehaviour
{
    public       TMP_Text        _tmpText; // 用来显示信息
    private      TimeNoScaleAction _timeNoScaleAction;

    // {显示函数}
    public void Show(string content , float duration = 1f , Color? color = null)
    {
        // Pauses the game while shown. The timer callback below or Close clears the pause.
        GameManager.Instance.Pause = true;
        gameObject.SetActive(true);
        _tmpText.text     = content;
        // Without a color the text is white.
        _tmpText.color    = color ?? Color.white;
        // A message still shown gives up its timer; the handle is kept so Close can cancel the pending timer.
        MyTimerAction.Instance.RemoveNoScaleTimeAction(_timeNoScaleAction);
        _timeNoScaleAction = MyTimerAction.Instance.AddNoScaleTimeAction(duration , () =>
        {
            GameManager.Instance.Pause = false;
            gameObject.SetActive(false);
            _tmpText.color = Color.white;
        });
    }

    public void Close()
    {
        GameManager.Instance.Pause = false;
        gameObject.SetActive(false);
        _tmpText.color = Color.white;
        MyTimerAction.Instance.RemoveNoScaleTimeAction(_timeNoScaleAction);
    }
}
