// Stand-in for Unity's Input System package: a keyboard the host presses, and InputAction.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public static class Keyboard
    {
        static readonly HashSet<string> down = new HashSet<string>();
        internal static readonly List<InputAction> actions = new List<InputAction>();

        static Keyboard() => Engine.OnReset += () =>
        {
            down.Clear();
            foreach (var a in actions) (a.enabled, a.value) = (false, default);
            actions.Clear();
        };

        public static void Press(string key) => down.Add(key);
        public static void Release(string key) => down.Remove(key);
        internal static float Key(string key) => down.Contains(key) ? 1 : 0;

        /// <summary>
        /// Actions read keys and raise performed or canceled only when the host calls this method,
        /// comparing each enabled action's value with the one from the previous call; in Unity the
        /// Input System updates enabled actions on its own every frame.
        /// </summary>
        public static void Update()
        {
            foreach (var a in actions.ToArray()) if (a.enabled) a.Update();
        }
    }

    public class InputAction
    {
        public struct CallbackContext
        {
            public InputAction action { get; internal set; }
            public T ReadValue<T>() where T : struct => action.ReadValue<T>();
        }

        readonly string[] keys;
        internal Vector2 value;
        public string name { get; }
        public bool enabled { get; internal set; }
        public event Action<CallbackContext> performed, canceled;

        public InputAction(string name, string key) => (this.name, keys) = (name, new[] { key });
        public InputAction(string name, string up, string down, string left, string right) => (this.name, keys) = (name, new[] { up, down, left, right });

        Vector2 Read() => keys.Length == 1
            ? new Vector2(Keyboard.Key(keys[0]), 0)
            : new Vector2(Keyboard.Key(keys[3]) - Keyboard.Key(keys[2]), Keyboard.Key(keys[0]) - Keyboard.Key(keys[1]));

        internal void Update()
        {
            var v = Read();
            if (v.x == value.x && v.y == value.y) return;
            value = v;
            (IsPressed() ? performed : canceled)?.Invoke(new CallbackContext { action = this });
        }

        public T ReadValue<T>() where T : struct => typeof(T) == typeof(Vector2) ? (T)(object)value : (T)(object)value.x;
        public bool IsPressed() => value.x != 0 || value.y != 0;

        // A held button is not seen until pressed again; a held 2D vector performs on the next update.
        public void Enable()
        {
            if (enabled) return;
            enabled = true;
            value = keys.Length == 1 ? Read() : default;
            Keyboard.actions.Add(this);
        }

        public void Disable()
        {
            if (!enabled) return;
            enabled = false;
            Keyboard.actions.Remove(this);
            if (!IsPressed()) return;
            value = default;
            canceled?.Invoke(new CallbackContext { action = this });
        }
    }
}
