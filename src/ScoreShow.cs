/*
 * Places a text at a point, colours it, moves it for a set duration and then returns it to the
 * Lean pool.
 */
using UnityEngine;
using TMPro;

public class ScoreShow : MonoBehaviour
{
    string info;
    float durartion;
    Vector2 diretion;
    Color color;
    TextMeshPro _textMeshPro;

    void Awake()
    {
        _textMeshPro = GetComponent<TextMeshPro>();
    }
    public void SetShowScore(Vector3 spawnPos, string info_, float durartion_,float speed_, Vector2 diretion_, Color color_)
    {
        transform.position = spawnPos;
        _textMeshPro.color = color_;
        _textMeshPro.text = info_;
        // MyTimerAction gets the duration and two callbacks: one moves the text by direction ×
        // deltaTime × speed, and the other despawns the object.
        MyTimerAction.Instance.AddTimingAction(durartion_, () =>
         {

             transform.Translate(diretion_ * Time.deltaTime * speed_);
         }, () =>
         {

             Lean.Pool.LeanPool.Despawn(this.gameObject);
         });
    }
}
