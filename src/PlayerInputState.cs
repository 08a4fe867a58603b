/*
 * Turns the Move action into a facing sign and the Animator's walk flag each frame. It owns the
 * PlayerInput it creates and enables in Awake and disposes in OnDestroy.
 */
using UnityEngine;

public class PlayerInputState : MonoBehaviour
{
    public PlayerInput MyPlayerInput { get; private set; }
    private Animator animator;
    private bool moveY;
    private float moveDir = 1;
    // Facing: the sign of the last non-zero horizontal Move.
    public float MoveDir => moveDir;

    void Awake()
    {
        animator = GetComponent<Animator>();
        MyPlayerInput = new PlayerInput();
        MyPlayerInput.Enable();
    }

    public void EnableMoveY()
    {
        moveY = true;
    }

    public void PlayAnimation(string name)
    {
        animator.Play(name);
    }

    public void SetAnimatorBool(string name, bool va)
    {
        animator.SetBool(name, va);
    }

    void Update()
    {
        var move = MyPlayerInput.Player.Move.ReadValue<Vector2>();
        if (move.x != 0)
        {
            moveDir = Mathf.Sign(move.x);
        }
        // Vertical input counts only after EnableMoveY; until then a move of (0, 1) leaves walk
        // false.
        animator.SetBool("walk", Mathf.Abs(move.x) + (moveY ? Mathf.Abs(move.y) : 0) > 0);
    }

    void OnDestroy()
    {
        MyPlayerInput.Disable();
        MyPlayerInput.Dispose();
    }
}
