/*
 * Thin wrappers over a C# event, one without arguments and one passing a T. Firing with no
 * listeners does nothing because of the null-conditional invoke.
 */
using System;

public class EventTemplate
{
    public event Action OnEventTriggered;

    public void AddListener(Action listener)
    {
        OnEventTriggered += listener;
    }

    public void RemoveListener(Action listener)
    {
        OnEventTriggered -= listener;
    }

    public void ClearListener()
    {
        // Only the non-generic wrapper offers a way to drop every subscriber at once.
        OnEventTriggered = null;
    }

    public void TriggerEvent()
    {
        OnEventTriggered?.Invoke();
    }
}

public class UnityEventTemplate<T>
{
    public event Action<T> OnEventTriggered;

    public void AddListener(Action<T> listener)
    {
        OnEventTriggered += listener;
    }

    public void RemoveListener(Action<T> listener)
    {
        OnEventTriggered -= listener;
    }

    public void TriggerEvent(T item)
    {
        OnEventTriggered?.Invoke(item);
    }
}
