public interface IHealth
{
    float CurrentHealth { get; }
    bool Dodelta(float damage);
}
