/// <summary>
/// Contract with a Pick method that returns a bool.
/// </summary>
public interface IPickAble {
    bool Pick();
}
