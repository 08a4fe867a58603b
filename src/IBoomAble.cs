/// <summary>
/// Contract for objects that expose a settable boom flag and a Boom action.
/// </summary>
public interface IBoomAble {
    bool IsBoom { get; set; }
    void Boom();
}
