/*
 * Drives a player character that moves, picks out nearby kids and interacts with objects. Each
 * frame, Update eases the smoothed input toward the raw Move value, stops sideways motion when a
 * side ray reports a hit, and moves the transform. It then marks the nearest kid as selected and
 * makes that kid walk while Pass is held. CanReviveKid, CanThrow and CanHold each add a handler to
 * the Eat action and must run after Start, which is where _playerInput is assigned. The shared
 * isMove flag is cleared by revive, throw and NormalGetAttack; only SetIsMove sets it back.
 */
using System;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.InputSystem;

public class Man : MonoBehaviour, IGetAttacked, Lean.Pool.IOnSpawn
{
    [SerializeField] private float speed = 1.0f;
    private PlayerInput _playerInput;
    private PlayerInputState _playerInputState;
    /// <summary>
    /// Smoothed input that Update eases toward the raw Move value, not the raw value itself.
    /// </summary>
    private Vector2 moveInput = Vector2.zero;
    [SerializeField] private float stopMoveLerp=0.1f;
    [SerializeField] private float JudgeArea=0.2f;
    /// <summary>
    /// Per-axis multiplier on movement; a zero component blocks that axis, and a positive y also
    /// turns on vertical input in Start.
    /// </summary>
    [SerializeField] private Vector2 move;

    /// <summary>
    /// Used only to draw a gizmo.
    /// </summary>
    private float findBusArea=2.0f;
    /// <summary>
    /// Input magnitude from the previous frame, used to tell whether input is rising.
    /// </summary>
    private float beforeMoveDelta;
    private float moveDelta;
    [SerializeField] private float beginMoveLerp;
    /// <summary>
    /// When false, Update, Stop, revive, throw and GetAttack all return early.
    /// </summary>
    private bool isMove=true;

    private IHealth health;

    private Animator animator;
    private AudioManager _audioManager;
    
    private Ray2DJudge _ray2DJudge;
    private FxManager _fxManager;
    /// <summary>
    /// Instance id of the selected kid; 0 means no kid is selected.
    /// </summary>
    private int NowKid;
    /// <summary>
    /// Instance id of the held object, kept so the Eat canceled handler can release it; 0 means
    /// nothing is held.
    /// </summary>
    private int holdInstanceid;
    private void Awake()
    {
        _audioManager = GetComponent<AudioManager>();
        health = GetComponent<IHealth>();
        _playerInputState = GetComponent<PlayerInputState>();
        _ray2DJudge = GetComponent<Ray2DJudge>();
        _fxManager = GetComponent<FxManager>();
    }


    private void Start()
    {
        _playerInput = _playerInputState.MyPlayerInput;
        if (move.y > 0f)
        {
            _playerInputState.EnableMoveY();
        }
        // The footstep loop starts when Move is performed and stops when it is canceled.
        _playerInput.Player.Stop.performed += Stop;
        _playerInput.Player.Move.performed += a =>
        {
            _audioManager.PlayAuidoTransform("footsound");
        };
        _playerInput.Player.Move.canceled += a =>
        {
            _audioManager.StopLoopSound("footsound");
        };
        // Every attack that GetAttack accepts therefore freezes the player.
        OnGetAttack += NormalGetAttack;
    }

    #region 儿童相关

    /// <summary>
    /// 可以去召回小孩
    /// </summary>
    public void CanReviveKid()
    {
        // Each call adds another Eat handler, and the handlers added by CanThrow and CanHold also
        // run on the same press.
        _playerInput.Player.Eat.performed += a =>
        {
            if(!isMove)return;
            _playerInputState.PlayAnimation("revive");
            // The animation plays and movement freezes before the search, so both happen even when
            // no kid is found.
            isMove = false;
            // Keeps colliders in JudgeArea that have a Health registered for their instance id,
            // then takes the nearest. Squared distance gives the same order as distance without a
            // square root. A candidate with no Kid component is simply not revived.
            Collider2D nearestObject = Physics2D.OverlapCircleAll(transform.position, JudgeArea, 4)
                .Where(p=> PrefabCenter.Instance.TryGetIntefaceComponent<Health>(p.gameObject.GetInstanceID(),out var kids)).OrderBy(c => (c.transform.position - transform.position).sqrMagnitude)
                .FirstOrDefault();
            if (nearestObject != null)
            {
     
                if (PrefabCenter.Instance.TryGetIntefaceComponent<Kid>(nearestObject.gameObject.GetInstanceID(),out var kids))
                {
                    kids[0].Revive();
                }
            }
            else
            {
                MyDebug.Log("No objects found in the specified area and layer");
            }
        };
    }
   
    /// <summary>
    /// 可以扔掉
    /// </summary>
    public void CanThrow()
    {
        _playerInput.Player.Eat.performed += a =>
        {
            if(!isMove)return;
            _playerInputState.PlayAnimation("throw");
            isMove = false;
            // No layer mask is given, so any collider registered as CanBeThrow is a candidate.
            Collider2D nearestObject = Physics2D.OverlapCircleAll(transform.position, JudgeArea).Where(p =>
                    PrefabCenter.Instance.TryGetIntefaceComponent<CanBeThrow>(
                        p.gameObject.GetInstanceID(),
                        out var kids)).OrderBy(c => (c.transform.position - transform.position).sqrMagnitude)
                .FirstOrDefault();
            if (nearestObject != null)
            {
     
                // A sitting target is skipped, but isMove has already been cleared above.
                if (PrefabCenter.Instance.TryGetIntefaceComponent<ISit>(nearestObject.gameObject.GetInstanceID(),out var isits)&&isits[0].IsSit)
                {
                    return;
                }
                if (PrefabCenter.Instance.TryGetIntefaceComponent<CanBeThrow>(nearestObject.gameObject.GetInstanceID(),out var canbeHolds))
                {
                    // The throw direction comes from the player's current MoveDir.
                    canbeHolds[0].BeThrow(_playerInputState.MoveDir);
                    return;
                }
            }
            else
            {
                MyDebug.Log("No objects found in the specified area and layer");
            }
        };
    }
    
    /// <summary>
    /// 可以拾起
    /// </summary>
    public void CanHold()
    {
        _playerInput.Player.Eat.performed += a =>
        {
            // The hold bool is set even when nothing is picked up, and the canceled handler always
            // clears it.
            _playerInputState.SetAnimatorBool("hold",true);
            Collider2D nearestObject = Physics2D.OverlapCircleAll(transform.position, JudgeArea)
                .Where(p=> PrefabCenter.Instance.TryGetIntefaceComponent<CanBeHold>(p.gameObject.GetInstanceID(),out var kids)).OrderBy(c => (c.transform.position - transform.position).sqrMagnitude)
                .FirstOrDefault();
            if (nearestObject != null)
            {
     
                if (PrefabCenter.Instance.TryGetIntefaceComponent<ISit>(nearestObject.gameObject.GetInstanceID(),out var isits)&&isits[0].IsSit)
                {
                    return;
                }
                if (PrefabCenter.Instance.TryGetIntefaceComponent<CanBeHold>(nearestObject.gameObject.GetInstanceID(),out var canbeHolds))
                {
                    holdInstanceid = nearestObject.gameObject.GetInstanceID();
                    canbeHolds[0].BeHold(transform);
                    return;
                }
            }
            else
            {
                MyDebug.Log("No objects found in the specified area and layer");
            }
        };
        _playerInput.Player.Eat.canceled += a =>
        {
            _playerInputState.SetAnimatorBool("hold",false);
            // Resetting the id to 0 keeps a second release from reaching the same object.
            if (holdInstanceid != 0 && PrefabCenter.Instance.TryGetIntefaceComponent<CanBeHold>(holdInstanceid,out var canbeHolds))
            {
                canbeHolds[0].BeRelease();
                holdInstanceid = 0;
            }
        };
    }
    #endregion

    public void AddMoveSpeed(int va)
    {
        // A negative value lowers the speed.
        speed += va;
    }
    /// <summary>
    /// Called when this instance is spawned from the spawning system.
    /// </summary>
    public void OnSpawn()
    {
       
    }
    /// <summary>
    /// Delegate called when this instance is spawned from the spawning system.
    /// </summary>
    public Action onSpawn { get; set; }
    public Action onSpawnClear { get; set; }
    //传播声纳的音源
    public void PassAudio()
    {
        _audioManager.PlayAuidoVector3("wavehand");
    }
    /// <summary>
    /// Runs every frame from Update, so the selected kid's Walk is called on every frame that Pass
    /// is held.
    /// </summary>
    void Pass()
    {
        if (NowKid != 0)
        {
            if (_playerInput.Player.Pass.IsPressed())
            {
                PrefabCenter.Instance.GetIntefaceComponent<Kid>(NowKid)[0].Walk();
            }
        }
    }

    /// <summary>
    /// 停止交互
    /// </summary>
    /// <param name="c"></param>
    void Stop(InputAction.CallbackContext c)
    {
        if(!isMove)return;
        if (NowKid != 0)
        {
            PrefabCenter.Instance.GetIntefaceComponent<Kid>(NowKid)[0].Idle();
        }
    }
    /// <summary>
    /// 发现附近的儿童
    /// </summary>
    void FindNearKid()
    {
        // A linear scan keeps the closest collider by Vector2.Distance, starting from the first
        // collider found.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, JudgeArea,8);
        if (colliders.Length > 0)
        {
            float distance = Vector2.Distance(colliders[0].transform.position, transform.position);
            Collider2D nearest = colliders[0];
            foreach (var collider in colliders)
            {
                var dis = Vector2.Distance(collider.transform.position, transform.position);
                if (dis < distance)
                {
                    distance = dis;
                    nearest = collider;
                }
            }

            int kidId = nearest.gameObject.GetInstanceID();
            //只有人没接完的时候才判断接近的人是否隔离区域
            if (PrefabCenter.Instance.GetIntefaceComponent<Kid>(kidId)[0].isArrive<=0)
            {
                int findinstanceid=Sign_Crossing_Begin.instance.GetNearKid();
                if (findinstanceid != 0)
                {
                    kidId = findinstanceid;
                }
            }
            // The old kid is deselected before the new one is highlighted, so only one kid shows
            // the selection at a time.
            if (NowKid != 0 && NowKid != kidId)
            {
                PrefabCenter.Instance.GetIntefaceComponent<Kid>(NowKid)[0].HideSelect();
            }
            NowKid = kidId;
            PrefabCenter.Instance.GetIntefaceComponent<Kid>(NowKid)[0].ShowSelect();
        }
        else
        {
            if (NowKid != 0)
            {
                PrefabCenter.Instance.GetIntefaceComponent<Kid>(NowKid)[0].HideSelect();
            }

            NowKid = 0;

        }
    }
    void Update()
    {
        if(!isMove)return;
        float inputMagnitude = moveInput.magnitude;
        // Positive when the smoothed magnitude grew since the last frame.
        moveDelta = inputMagnitude - beforeMoveDelta;
        beforeMoveDelta = inputMagnitude;
        // When input is small and rising, beginMoveLerp sets the ease rate; otherwise stopMoveLerp
        // does. Vector2.Lerp clamps t to 1, so rate times deltaTime at or above 1 snaps straight
        // to the raw value.
        if (inputMagnitude < 0.2f&&moveDelta>0)
        {
            moveInput = Vector2.Lerp(moveInput, _playerInput.Player.Move.ReadValue<Vector2>(),
                beginMoveLerp * Time.deltaTime);
        }
        else
        {
            moveInput = Vector2.Lerp(moveInput, _playerInput.Player.Move.ReadValue<Vector2>(), stopMoveLerp * Time.deltaTime);
        }
        // Motion is zeroed only toward the side that was hit, so the player can still back away.
        if (_ray2DJudge.GetHit("leftray") && moveInput.x < 0)
        {
            MyDebug.Log("撞到了:"+_ray2DJudge.GetHit("leftray").collider.gameObject.name);
            moveInput.x = 0f;
        }

        if (_ray2DJudge.GetHit("rightray") && moveInput.x > 0)
        {
            moveInput.x = 0f;
        }
        // Example: moveInput (1, 0.5), move (1, 0), speed 1 and deltaTime 0.02 give a step of
        // (0.02, 0).
        var newMove = new Vector2(moveInput.x * move.x, moveInput.y * move.y) * Time.deltaTime * speed;
        transform.position += new Vector3(newMove.x, newMove.y, 0);
        // Selection runs after the move, so it uses the new position, and Pass then acts on that
        // selection.
        FindNearKid();
        Pass();
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, JudgeArea);
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, findBusArea);
    }

    #region 受击相关

    [SerializeField] private ShakePreset getattackShake;
    public Action<int> OnGetAttack;
    public IGetAttacked.AttackerData GetAttackerData_ { get; set; }
    /// <summary>
    /// Returns false while frozen, so attacks that land during revive, throw or hurt are rejected
    /// and OnGetAttack does not fire.
    /// </summary>
    public bool GetAttack(IGetAttacked.AttackerData gettackData)
    {
        if (!isMove)
        {
            return false;
        }
        OnGetAttack?.Invoke(gettackData.end_attacker_instanceid);
        return true;
    }
    public void GetAttackMove()
    {
        // Translate works in local space, moving 3 units per second scaled by MoveDir.
        transform.Translate(Vector2.right*_playerInputState.MoveDir*3f*Time.deltaTime);
    }

    public void SetIsMove(bool va)
    {
        isMove = va;
    }
    public void StrongGetAttack(int aiminstanceid)
    {
        // The car flies only if the given id has a Car registered; the camera shakes either way.
        if (PrefabCenter.Instance.TryGetIntefaceComponent<Car>(aiminstanceid, out var car))
        {
            car[0].GetAttackFly();
        }
        ProCamera2DShake.Instance.Shake(getattackShake);
    }

    public void NormalGetAttack(int aiminstanceid)
    {
        isMove = false;
        _playerInputState.PlayAnimation("gethurt");
        _audioManager.PlayAuidoVector3("ouch");
        _audioManager.PlayAuidoVector3("getattack");
        ProCamera2DShake.Instance.Shake(getattackShake);
    }
    #endregion

}
