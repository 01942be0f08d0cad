// Stand-in for the maker's TORREBEX.Container: a thin front over the Unity container.
using System;
using Unity;

namespace TORREBEX.Container
{
    /// <summary>
    /// Marks a registration as one shared instance (Unity's container-controlled lifetime).
    /// </summary>
    public class ContainerControlledLifetimeManager
    {
    }

    public interface INresContainer
    {
        bool IsRegistered<T>(string name = null);
        bool IsRegistered(Type type, string name = null);
        void RegisterType<TFrom, TTo>(ContainerControlledLifetimeManager lifetimeManager) where TTo : TFrom;
        void RegisterType(Type type, string name, ContainerControlledLifetimeManager lifetimeManager = null);
        void RegisterType(Type from, Type to, string name, ContainerControlledLifetimeManager lifetimeManager = null);
        T Resolve<T>(string name = null);
    }

    /// <summary>
    /// Registers and resolves by type and optional name; without a lifetime manager each resolve makes a new instance.
    /// </summary>
    public class NresContainer : INresContainer
    {
        private readonly IUnityContainer container = new UnityContainer();

        public bool IsRegistered<T>(string name = null) => IsRegistered(typeof(T), name);

        public bool IsRegistered(Type type, string name = null) => container.IsRegistered(type, name);

        public void RegisterType<TFrom, TTo>(ContainerControlledLifetimeManager lifetimeManager) where TTo : TFrom
        {
            RegisterType(typeof(TFrom), typeof(TTo), null, lifetimeManager);
        }

        public void RegisterType(Type type, string name, ContainerControlledLifetimeManager lifetimeManager = null)
        {
            RegisterType(type, type, name, lifetimeManager);
        }

        public void RegisterType(Type from, Type to, string name, ContainerControlledLifetimeManager lifetimeManager = null)
        {
            container.RegisterType(from, to, name, lifetimeManager == null ? null : new Unity.Lifetime.ContainerControlledLifetimeManager());
        }

        public T Resolve<T>(string name = null) => container.Resolve<T>(name);
    }
}
