// Stand-in for Unity's UI (Image, Toggle, Button) and UnityEvent.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        Action calls;
        public void AddListener(Action call) => calls += call;
        public void RemoveListener(Action call) => calls -= call;
        public void Invoke() => calls?.Invoke();
    }

    [Serializable]
    public class UnityEvent<T>
    {
        Action<T> calls;
        public void AddListener(Action<T> call) => calls += call;
        public void RemoveListener(Action<T> call) => calls -= call;
        public void Invoke(T arg) => calls?.Invoke(arg);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Toggle : MonoBehaviour
    {
        [SerializeField] bool m_IsOn;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Button : MonoBehaviour
    {
        /// <summary>
        /// Nothing in this stub raises onClick except a direct Invoke, whereas Unity raises it when
        /// the button is clicked.
        /// </summary>
        public UnityEvent onClick = new UnityEvent();
    }
}
