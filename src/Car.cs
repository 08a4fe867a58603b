using System;
using DG.Tweening;
using Lean.Pool;
using UnityEngine;

public class Car : MonoBehaviour, IOnSpawn, IOnDespawn
{
    [SerializeField] private float speed = 3;
    private DOTweenPath path;
    private int index;
    private float speedScale = 1;
    private bool isMove;
    private bool isFly;
    private Vector3 flyVelocity;
    private Vector3 moveDir = Vector3.right;

    public void BeginMove(DOTweenPath path_, float speedScale_)
    {
        path = path_;
        speedScale = speedScale_;
        index = 0;
        isMove = true;
    }

    public void GetAttackStop()
    {
        isMove = false;
    }

    // Knocked off the path: flies up and back the way it came, then returns to the pool.
    public void GetAttackFly()
    {
        if (isFly)
        {
            return;
        }
        isMove = false;
        isFly = true;
        flyVelocity = (Vector3.up * 2 - moveDir) * speed * speedScale;
        LeanPool.Despawn(gameObject, 1f);
    }

    void Update()
    {
        if (isFly)
        {
            transform.position += flyVelocity * Time.deltaTime;
            return;
        }
        if (!isMove)
        {
            return;
        }
        Vector3 to = path.wps[index] - transform.position;
        float step = speed * speedScale * Time.deltaTime;
        if (to.magnitude > step)
        {
            moveDir = to.normalized;
            transform.position += moveDir * step;
            return;
        }
        transform.position = path.wps[index];
        index++;
        if (index >= path.wps.Count)
        {
            isMove = false;
            LeanPool.Despawn(gameObject);
        }
    }

    public void OnSpawn()
    {
        isMove = false;
        isFly = false;
        index = 0;
    }

    public void OnDespawn()
    {
    }

    public Action onSpawn { get; set; }
    public Action onSpawnClear { get; set; }
    public Action onDespawn { get; set; }
    public Action onDespawnClear { get; set; }
}
