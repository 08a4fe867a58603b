/*
 * Kid is a pooled character that walks left across the scene. A state machine, ticked in Update,
 * moves it between idle, calling, walking, hit and dead states. The public commands (Walk, Idle,
 * BeginMove, Sit, StandUp, Revive) check the flags cantControl, die, iswalk and isArrive before
 * they switch state. Ray2DJudge casts check for a kid in front, a blocked path and the end point.
 * OnEnable resets the kid for each reuse from the pool, Health.OnDie moves it to the dead state,
 * and despawning reports back to both crossing signs.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;
using NaughtyAttributes;
using Lean.Pool;
public class Kid : MonoBehaviour, IGetAttacked, ISit, IOnDespawn
{
    private Skin skin;
    private State idle_state, walk_state, die_state, behit_state, wantwalk_state;
    private StateMachine _stateMachine;
    private Animator _animator;
    private Health _health;
    private AudioManager _audioManager;
    private Ray2DJudge _ray2DJudge;
    private FxManager _fxManager;
    private DynamicPrefabLayer _dynamicPrefabLayer;
    [SerializeField] private GameObject SelectIcon;
    private bool die = false;
    public int isArrive = 0;//0未到达，1第一个块，2结束
    [SerializeField] private float walkSpeed = 1;
    private bool iswalk = false;
    private bool isSit = false;
    public bool isWalk => iswalk;
    public bool IsSit => isSit;
    public bool isPass = false;
    private bool behit = false;
    /// <summary>
    /// Both properties query Ray2DJudge by check name each time they are read, so every use tests
    /// the kid's current position.
    /// </summary>
    private bool isFrontHaveKid => _ray2DJudge.GetHit("judgeFront");
    private bool isCantMove => _ray2DJudge.GetHit("cantMove");
    /// <summary>
    /// Drains by Time.deltaTime while idle. If it is at or below zero and no kid is in front when
    /// walking starts, the kid cheers and the value resets to 1, so roughly a second of idling
    /// earns a cheer.
    /// </summary>
    private float isSad = 1;
    /// <summary>
    /// Seconds before a kid idling at the start or the first block starts calling. Random.Range
    /// with int arguments excludes the upper bound, so it is reset to a whole number from 8 to 19.
    /// </summary>
    private float wantgocd = 10;
    private bool cantControl = false;
    private TimeAction hopeAction;
    [Button("获取皮肤,设置随机色")]
    public void SetSkin()
    {
        // The list is cleared and rebuilt from children 1 to 4 on every call, so repeated spawns
        // do not stack duplicate entries. Child 0 is never coloured, and a kid with fewer than
        // five children makes GetChild throw.
        skin = GetComponent<Skin>();
        skin.ClearSkin();
        skin.AddSkin(transform.GetChild(1).GetComponent<SpriteRenderer>());
        skin.AddSkin(transform.GetChild(2).GetComponent<SpriteRenderer>());
        skin.AddSkin(transform.GetChild(3).GetComponent<SpriteRenderer>());
        skin.AddSkin(transform.GetChild(4).GetComponent<SpriteRenderer>());
        skin.SetSkin();
    }
    void Awake()
    {
        _fxManager = GetComponent<FxManager>();
        _animator = GetComponent<Animator>();
        _health = GetComponent<Health>();
        _audioManager = GetComponent<AudioManager>();
        _ray2DJudge = GetComponent<Ray2DJudge>();
        _dynamicPrefabLayer = GetComponent<DynamicPrefabLayer>();
        // The lambda reads _stateMachine when it runs, not when it is subscribed, so subscribing
        // before InitState works as long as OnDie is not raised during Awake.
        _health.OnDie += () =>
        {
            _stateMachine.ChangeState(die_state);
        };
        InitState();
    }
    void OnEnable()
    {
        // Pooled objects are re-enabled each time they are reused, so every spawn goes through
        // this reset.
        OnSpawn();
    }
    public void OnSpawn()
    {

        cantControl = false;
        wantgocd = UnityEngine.Random.Range(8, 20);
        die = false;
        isArrive = 0;
        isSad = 1;
        isSit = false;
        // Undoes the animator freeze and layer change that die_state applies.
        _animator.speed = 1;
        gameObject.layer = 3;
        isPass = false;
        behit = false;
        _dynamicPrefabLayer.SetLayerSelectEnable(true);
        SetSkin();
    }
    void Update()
    {
        _stateMachine.Update();
    }
    private Vector3 beginPos;
    public void Walk()
    {
        // A kid being held ignores walk commands. Only the first CanBeHold component registered
        // for this instance is checked.
        if (PrefabCenter.Instance.TryGetIntefaceComponent<CanBeHold>(gameObject.GetInstanceID(), out var holdlist))
        {
            var isHold = holdlist[0].IsHold;
            if (isHold)
            {
                return;
            }
        }
        if (cantControl)
        {
            return;
        }
        if (iswalk)
        {
            return;
        }
        if (die)
        {
            return;
        }
        if (isFrontHaveKid)
        {
            return;
        }
        // A kid waiting at the start (0) becomes 2 to mark that it was sent on. Idle turns 2 back
        // into 0, so the kid waits again.
        if (isArrive == 0)
        {
            isArrive = 2;
        }

        _stateMachine.ChangeState(walk_state);
    }
    public void Idle()
    {
        if (cantControl)
        {
            return;
        }
        if (die)
        {
            return;
        }
        // Only kids that reached a block (1) or were sent walking (2) can be stopped.
        if (isArrive <= 0)
        {
            return;
        }
        if (iswalk)
        {
            // The sad sound plays only when the stop interrupts an actual walk.
            _audioManager.PlayAuidoVector3("sad");
        }
        if (isArrive == 2)
        {
            isArrive = 0;
        }
        _stateMachine.ChangeState(idle_state);
    }
    public void ShowSelect()
    {
        SelectIcon.SetActive(true);
    }
    public void HideSelect()
    {
        SelectIcon.SetActive(false);
    }
    public void BeginMove(Vector3 pos)
    {
        beginPos = pos;
        _stateMachine.ChangeState(walk_state);
    }
    public void Sit()
    {
        isSit = true;
        // While sitting, Walk and Idle return at once, Health ignores damage, and the kid cannot
        // be selected until StandUp.
        cantControl = true;
        _stateMachine.ChangeState(idle_state);
        _health.SetGod(true);
        _dynamicPrefabLayer.SetLayerSelectEnable(false);
    }
    public void StandUp()
    {
        isSit = false;
        cantControl = false;
        _stateMachine.ChangeState(idle_state);
        _health.SetGod(false);
    }
    public IGetAttacked.AttackerData GetAttackerData_ { get; set; }

    /// <summary>
    /// Only the first attack returns true. It sets the flag but does not change state; the dead
    /// state is entered through Health.OnDie.
    /// </summary>
    public bool GetAttack(IGetAttacked.AttackerData gettackData)
    {
        if (die)
        {
            return false;
        }
        die = true;
        return true;
    }

    public void BeHit()
    {
        _stateMachine.ChangeState(behit_state);
    }
    public void Revive()
    {
        // A kid knocked down through BeHit stays down; behit is cleared only by OnSpawn.
        if (behit)
        {
            return;
        }
        cantControl = false;
        wantgocd = UnityEngine.Random.Range(8, 20);
        die = false;
        isArrive = 2;
        isSad = 1;
        isSit = false;
        _animator.speed = 1;
        gameObject.layer = 3;
        isPass = false;
        _audioManager.PlayAuidoVector3("yea");
        // Restores health and cancels any delayed pool despawn, so the revived kid is not returned
        // to the pool afterwards.
        _health.OnSpawn();
        LeanGameObjectPool leanGameObjectPool = null;
        if (LeanGameObjectPool.TryFindPoolByClone(gameObject, ref leanGameObjectPool))
        {
            leanGameObjectPool.RemoveDelayDespawn(gameObject);
        }
        _fxManager.SpawnFx("Revivefx");
        // Leaving die_state sets the rotation back to upright.
        _stateMachine.ChangeState(idle_state);
    }

    public void OnDespawn()
    {
        // Lowers the begin sign's kid count on every despawn.
        Sign_Crossing_Begin.instance.ReduceKid();
        // Back in the pool, this clone may pass again as a new kid.
        Sign_Crossing_Pass.instance.RemovePassedKid(gameObject.GetInstanceID());
    }

    public Action onDespawn { get; set; }
    public Action onDespawnClear { get; set; }

    private void InitState()
    {
        _stateMachine = new StateMachine();
        idle_state = new State(_stateMachine, () =>
        {
            _animator.Play("idle");
        }, () =>
        {
            // Calling out happens only at the start or first block, and never while sitting.
            if (wantgocd <= 0 && !isSit)
            {
                if (isArrive <= 1) //0,1为起点或第一个块
                {
                    _stateMachine.ChangeState(wantwalk_state);
                }
            }
            isSad -= Time.deltaTime;
            wantgocd -= Time.deltaTime;
            // These checks run in order, and later ones still run after an earlier one has already
            // requested a state change in the same frame.
            if (!isFrontHaveKid && !isSit && isArrive == 0)
            {
                _stateMachine.ChangeState(walk_state);
            }
            // A kid left of the pass sign has already crossed, so it keeps walking unless it is
            // held. A kid with no CanBeHold component always walks on.
            if (transform.position.x < Sign_Crossing_Pass.instance.transform.position.x && !isSit)
            {
                if (PrefabCenter.Instance.TryGetIntefaceComponent<CanBeHold>(gameObject.GetInstanceID(), out var holdlist))
                {
                    var isHold = holdlist[0].IsHold;
                    if (!isHold)
                        _stateMachine.ChangeState(walk_state);
                }
                else
                {
                    _stateMachine.ChangeState(walk_state);
                }
            }
        }, null);
        wantwalk_state = new State(_stateMachine, () =>
        {
            wantgocd = UnityEngine.Random.Range(8, 20);
            _animator.Play("call");
            _audioManager.PlayAuidoTransform("call");
            // After 6 seconds of calling, the kid walks anyway. The exit action removes this
            // timer, so it cannot fire after the state has been left.
            hopeAction = MyTimerAction.Instance.AddTimingAction(6, null, () =>
            {
                _stateMachine.ChangeState(walk_state);
            });
        }, () =>
        {
            if (!isFrontHaveKid && isArrive == 0)
            {
                _stateMachine.ChangeState(walk_state);
            }
        }, () =>
        {
            _audioManager.StopLoopSound("call");
            MyTimerAction.Instance.RemoveTimingAction(hopeAction);
        });
        walk_state = new State(_stateMachine, () =>
        {
            // Cheering needs a clear path and enough idle time to have drained isSad.
            if (!isFrontHaveKid && isSad <= 0)
            {
                _audioManager.PlayAuidoVector3("yea");
                _animator.Play("yea");
                isSad = 1;
            }
            else
            {
                _animator.Play("walk");
            }
            iswalk = true;

        }, () =>
        {
            if (isCantMove) { _stateMachine.ChangeState(idle_state); }
            else
            {
                // Moves left by walkSpeed units per second. With walkSpeed 1 at 60 fps, that is
                // about 0.017 units per frame.
                transform.Translate(Vector2.left * walkSpeed * Time.deltaTime);
                if (_ray2DJudge.GetHit("judgeEnd"))
                {
                    // Touching the end check returns the kid to the pool, which triggers
                    // OnDespawn.
                    LeanPool.Despawn(gameObject);
                }
            }
            // isArrive rises by one on every frame the kid is at or left of beginPos. Only the
            // frame that makes it 1 can stop the kid at the first block, and only when the begin
            // sign's isArriveStop is set.
            if (transform.position.x <= beginPos.x)
            {
                isArrive++;
                if (isArrive == 1 && Sign_Crossing_Begin.instance.isArriveStop)
                {
                    _stateMachine.ChangeState(idle_state);
                }
            }
        }, () =>
        {
            iswalk = false;
        });
        die_state = new State(_stateMachine, () =>
        {
            _audioManager.PlayAuidoVector3("die");
            // Layer 2 is Unity's built-in Ignore Raycast layer, so raycasts skip the body. The
            // animator is frozen and the sprite is turned 90 degrees onto its side.
            gameObject.layer = 2;
            _animator.speed = 0;
            transform.Rotate(Vector3.forward * 90);
        }, null, () =>
        {
            transform.rotation = Quaternion.identity;
        });
        behit_state = new State(_stateMachine, () =>
        {
            // Setting die makes Walk, Idle and GetAttack refuse, and behit blocks Revive.
            behit = true;
            die = true;
            cantControl = false;
            _animator.Play("gethurt");
        }, null, null);
    }
}
