// Stand-in for XLabs.Ioc (Resolver, SimpleContainer): written from the members PocketDoctor and its start call.
using System;
using System.Collections.Generic;

namespace XLabs.Ioc
{
    public interface IResolver
    {
        T Resolve<T>() where T : class;
    }

    public interface IDependencyContainer
    {
        IDependencyContainer Register<T>(T instance) where T : class;
        IDependencyContainer Register<T>(Func<IResolver, T> func) where T : class;
        IResolver GetResolver();
    }

    /// <summary>Keeps one instance or factory per type.</summary>
    public class SimpleContainer : IDependencyContainer, IResolver
    {
        readonly Dictionary<Type, Func<IResolver, object>> factories = new Dictionary<Type, Func<IResolver, object>>();

        public IDependencyContainer Register<T>(T instance) where T : class
        {
            return Register<T>(r => instance);
        }

        public IDependencyContainer Register<T>(Func<IResolver, T> func) where T : class
        {
            // A second registration for the same type replaces the first in this stub, whereas
            // XLabs' SimpleContainer keeps a list of registrations per type.
            lock (factories) factories[typeof(T)] = func;
            return this;
        }

        public IResolver GetResolver() { return this; }

        public T Resolve<T>() where T : class
        {
            Func<IResolver, object> factory;
            lock (factories)
                if (!factories.TryGetValue(typeof(T), out factory)) return null;
            return (T)factory(this);
        }
    }

    public static class Resolver
    {
        static IResolver current;

        public static void SetResolver(IResolver resolver) { current = resolver; }

        public static T Resolve<T>() where T : class
        {
            if (current == null) throw new InvalidOperationException("IResolver not set: call Resolver.SetResolver first");
            return current.Resolve<T>();
        }
    }
}
