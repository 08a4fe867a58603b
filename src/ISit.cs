public interface ISit
{
    bool IsSit { get; }
    void Sit();
    void StandUp();
}
