/// <summary>
/// Contract for objects with a Die method, an OnDieEvent event and a settable die flag.
/// </summary>
public interface IDieAble {
    void Die();
    event System.Action OnDieEvent;

    bool IsDie { get; set; }
}
