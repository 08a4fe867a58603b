public interface IState
{
    void Start();
    void Update();
    void End();
}
