/*
 * Fires bullets in bursts: after delay seconds, a repeating call runs Shoot every 0.2 seconds, and
 * each shot spawns a bullet moving in direction, with a shake, a sound and an animation. After
 * bulletcount shots, further calls do nothing until reloadtime seconds later, when the count
 * resets.
 */
using System;
using Com.LuisPedroFonseca.ProCamera2D;
using Lean.Pool;
using UnityEngine;

[RequireComponent(typeof(RepeatInvoke))]
public class Soldier:MonoBehaviour
{
    public GameObject bullet;
    public int bulletcount;
    [SerializeField]private float delay;

    [SerializeField] 
    private float  reloadtime=5;

    private int nowbulletcount;
    RepeatInvoke _repeatInvoke;
    float shootFrency = 0.2f;
    public Vector2 direction;
    [SerializeField] private Transform bulletShotPos;
    private Animator _animator;
   private AudioManager _audioManager;
    public ShakePreset bulletshake;
    void Awake()
    {
        _repeatInvoke = GetComponent<RepeatInvoke>();
        _animator = GetComponent<Animator>();
        _audioManager = GetComponent<AudioManager>();
        _repeatInvoke.SetReapeat(shootFrency,Shoot);
    }

    private void Start()
    {
        MyTimerAction.Instance.AddTimingAction(delay,null,()=>
        {
            _repeatInvoke.RepeatBegin();
        });
    }

    void Shoot()
    {
        if (nowbulletcount < bulletcount)
        {
            ProCamera2DShake.Instance.Shake(bulletshake);
            _audioManager.PlayAuidoVector3("shoot");
          // Integer Range(1, 10) returns 1 to 9, so the extra sound plays on about one shot in
          // nine.
          int index=  UnityEngine.Random.Range(1, 10);
          if (index == 1)
          {
              _audioManager.PlayAuidoVector3("shootwave");
          }
            var obj = LeanPool.Spawn(bullet, bulletShotPos.position, Quaternion.identity);
         PrefabCenter.Instance.GetIntefaceComponent<MoveMent>(obj.gameObject.GetInstanceID())[0].SetDirection(direction);
            MyDebug.Log(String.Format("direction:{0}",direction));
            nowbulletcount++;
            _animator.Play("shoot",0,0);
            // Only the shot that reaches bulletcount schedules the reset; with 5 bullets, the
            // fifth shot starts the reload timer.
            if (nowbulletcount >= bulletcount)
            {
                MyTimerAction.Instance.AddTimingAction(reloadtime, null, () => { nowbulletcount = 0; });
            }
        }
        
    }
}
