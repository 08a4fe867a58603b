using System;
using UnityEngine.InputSystem;

public class PlayerInput : IDisposable
{
    public PlayerActions Player = new PlayerActions();

    public class PlayerActions
    {
        public InputAction Move = new InputAction("Move", "w", "s", "a", "d");
        public InputAction Stop = new InputAction("Stop", "space");
        public InputAction Eat = new InputAction("Eat", "e");
        public InputAction CancelEat = new InputAction("CancelEat", "q");
        public InputAction Pass = new InputAction("Pass", "f");
        public InputAction[] All => new[] { Move, Stop, Eat, CancelEat, Pass };
    }

    public void Enable()
    {
        foreach (var a in Player.All)
        {
            a.Enable();
        }
    }

    public void Disable()
    {
        foreach (var a in Player.All)
        {
            a.Disable();
        }
    }

    public void Dispose()
    {
        Disable();
    }
}
