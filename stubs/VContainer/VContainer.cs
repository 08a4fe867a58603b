// Stand-in for the VContainer dependency-injection package (VContainer, VContainer.Unity).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace VContainer
{
    public class InjectAttribute : Attribute
    {
    }

    public enum Lifetime { Transient, Scoped, Singleton }

    public interface IContainerBuilder
    {
        void Register<T>(Lifetime lifetime);
    }

    public interface IObjectResolver
    {
        T Resolve<T>();
        void Inject(object instance);
    }

    class Container : IContainerBuilder, IObjectResolver, IDisposable
    {
        readonly Dictionary<Type, Lifetime> registered = new Dictionary<Type, Lifetime>();
        readonly Dictionary<Type, object> singletons = new Dictionary<Type, object>();

        public void Register<T>(Lifetime lifetime) => registered[typeof(T)] = lifetime;

        public T Resolve<T>() => (T)Resolve(typeof(T));

        object Resolve(Type type)
        {
            if (!registered.TryGetValue(type, out var lifetime)) throw new InvalidOperationException("VContainer: no registration for " + type);
            if (singletons.TryGetValue(type, out var found)) return found;
            // Builds through the parameterless constructor and then sets only [Inject] fields,
            // whereas VContainer also injects constructor parameters, properties and methods.
            var instance = Activator.CreateInstance(type, true);
            if (lifetime != Lifetime.Transient) singletons[type] = instance;
            Inject(instance);
            return instance;
        }

        public void Inject(object instance)
        {
            for (var t = instance.GetType(); t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsDefined(typeof(InjectAttribute))) f.SetValue(instance, Resolve(f.FieldType));
        }

        public void Dispose()
        {
            foreach (var s in singletons.Values) (s as IDisposable)?.Dispose();
            singletons.Clear();
        }
    }
}

namespace VContainer.Unity
{
    public interface IStartable
    {
        void Start();
    }

    public interface ITickable
    {
        void Tick();
    }

    public class LifetimeScope : MonoBehaviour
    {
        public IObjectResolver Container;

        protected virtual void Awake()
        {
            var container = new Container();
            Configure(container);
            Container = container;
        }

        protected virtual void Configure(IContainerBuilder builder)
        {
        }

        protected virtual void OnDestroy() => (Container as IDisposable)?.Dispose();
    }
}
