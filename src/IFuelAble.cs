/// <summary>
/// Contract for getting and setting a float fuel value.
/// </summary>
public interface IFuelAble {
    float GetFuel();
    void SetFuel(float value);
}
