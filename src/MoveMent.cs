using UnityEngine;

public class MoveMent : MonoBehaviour
{
    [SerializeField] private float speed = 1;
    [SerializeField] private Vector2 direction = Vector2.right;
    public Vector2 Direction => direction;

    public void SetDirection(Vector2 dir)
    {
        direction = dir;
    }

    void Update()
    {
        transform.position += (Vector3)(direction * speed * Time.deltaTime);
    }
}
