/*
 * A bus driven by a three-state machine. Run moves it left to the crossing's begin point, where it
 * idles for five seconds with its seat open to boarding, then drives on and despawns past the
 * crossing. Update only ticks the state machine. Being attacked plays a crash sound and a camera
 * shake, and at half health or below it also spawns numbered fire effects; death spawns three
 * explosion effects. Cars hit by its attack are told to stop.
 */
using System;
using Com.LuisPedroFonseca.ProCamera2D;
using DarkTonic.MasterAudio;
using Lean.Pool;
using UnityEngine;

public class SchoolBus : MonoBehaviour,IOnSpawn,IGetAttacked
{
    
    private Animator _animator;
    private AudioManager _audioManager;
    private Seat _seat;
    private Health _health;
    FxManager _fxManager;
    [SerializeField] float speed;
    public Attack attackCarAttack;
    private Vector3 beginpoint;
    StateMachine _stateMachine;
    private State tobeginpoint_state;
    private State idle_state;
    private State toend_State;
    private int fire_index=1;//燃烧序号
    public Action onArrive;
    [SerializeField] private ShakePreset bustGetAttackShake;
    void Awake()
    {
        _audioManager = GetComponent<AudioManager>();
        _seat = GetComponent<Seat>();
        _stateMachine=new StateMachine();
        _animator = GetComponent<Animator>();
        _health = GetComponent<Health>();
        _fxManager = GetComponent<FxManager>();
        _health.OnDie += () =>
        {
            _fxManager.SpawnFx("Boom_1");
            _fxManager.SpawnFx("Boom_2");
            _fxManager.SpawnFx("Boom_3");
        };
        tobeginpoint_state=new State(_stateMachine,() =>
        {
            _animator.Play("walk");
           _audioManager.PlayAuidoTransform("run");
            beginpoint = Sign_Crossing_Begin.instance.BeginPoint();
            _seat.SetEnble(false);
        },()=>
        {
            transform.Translate(Vector3.left*Time.deltaTime*speed);
            // The arrival test measures from 2.8 units left of the bus's pivot, so the bus stops
            // once that offset point is within 1 unit of the begin point.
            if (Vector2.Distance(beginpoint, transform.position + Vector3.left * 2.8f) < 1f)
            {
                _stateMachine.ChangeState(idle_state);
            }
        },()=>
        {
            _audioManager.StopSounds();
        });
        idle_state =new State(_stateMachine,() =>
        {
            _animator.Play("idle");
            _seat.SetEnble(true);
            // After 5 seconds the timer switches to the leaving state, and this state's exit
            // closes the seat again.
            MyTimerAction.Instance.AddTimingAction(5f,null, () =>
            {
               _stateMachine.ChangeState(toend_State);
            });
        },null,()=>
        {
            _seat.SetEnble(false);
        });
        toend_State=new State(_stateMachine, () =>
        {
            _seat.SetEnble(false);
            _animator.Play("walk");
            _audioManager.PlayAuidoTransform("run");
        },()=>
        {
            transform.Translate(Vector3.left*Time.deltaTime*speed);
            // Leaves once within 1 unit of the point 20 units left of the begin point; onArrive is
            // cleared after firing, so on a later spawn only handlers added since then are called.
            if (Vector2.Distance(beginpoint + Vector3.left * 20, transform.position) < 1f)
            {
              onArrive?.Invoke();
              onArrive = null;
              LeanPool.Despawn(this.gameObject);
            }
        },()=>
        {
            _audioManager.StopSounds();
        });
        attackCarAttack.OnAttackRegist((a) =>
        {
           
           PrefabCenter.Instance.GetIntefaceComponent<Car>(a)[0].GetAttackStop();
        });
    }
    // Update is called once per frame
    void Update()
    {
        _stateMachine.Update();
    }

    public void Run()
    {
        _stateMachine.ChangeState(tobeginpoint_state);
    }

    public IGetAttacked.AttackerData GetAttackerData_ { get; set; }
    public bool GetAttack(IGetAttacked.AttackerData gettackData)
    {
        if (_health.CurrentHealth / _health.MaxHealth <= 0.5f&&!_health.IsDie)
        {
            // Each hit at or below half health spawns the next effect, Fire_1 then Fire_2 and so
            // on; OnSpawn resets the counter to 1.
            _fxManager.SpawnFx("Fire_"+fire_index);
            fire_index++;
        }
        _audioManager.PlayAuidoVector3("CarCrashSound");
        ProCamera2DShake.Instance.Shake(bustGetAttackShake);
        return true;
    }

    public void OnSpawn()
    {
       fire_index=1;
    }

    public Action onSpawn { get; set; }
    public Action onSpawnClear { get; set; }
}
