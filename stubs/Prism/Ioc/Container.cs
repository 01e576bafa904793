// Stand-in for Prism.Ioc and Prism.DryIoc: the container abstraction the application registers with and resolves from.
using System;
using System.Collections.Generic;
using DryIoc;

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        object Resolve(Type type);

        object Resolve(Type type, params (Type Type, object Instance)[] parameters);

        object Resolve(Type type, string name);
    }

    public interface IContainerRegistry
    {
        IContainerRegistry RegisterInstance(Type type, object instance);

        IContainerRegistry RegisterInstance(Type type, object instance, string name);

        IContainerRegistry RegisterSingleton(Type from, Type to);

        IContainerRegistry RegisterSingleton(Type from, Type to, string name);

        IContainerRegistry RegisterSingleton(Type type, Func<IContainerProvider, object> factoryMethod);

        IContainerRegistry RegisterManySingleton(Type type, params Type[] serviceTypes);

        IContainerRegistry Register(Type from, Type to);

        IContainerRegistry Register(Type from, Type to, string name);

        IContainerRegistry Register(Type type, Func<IContainerProvider, object> factoryMethod);

        IContainerRegistry RegisterMany(Type type, params Type[] serviceTypes);
    }

    public interface IContainerExtension : IContainerProvider, IContainerRegistry
    {
    }

    public static class ContainerLocator
    {
        public static IContainerProvider Container { get; internal set; }
    }

    public static class IContainerProviderExtensions
    {
        public static T Resolve<T>(this IContainerProvider provider)
        {
            return (T)provider.Resolve(typeof(T));
        }

        public static T Resolve<T>(this IContainerProvider provider, string name)
        {
            return (T)provider.Resolve(typeof(T), name);
        }
    }

    public static class IContainerRegistryExtensions
    {
        public static IContainerRegistry RegisterInstance<TInterface>(this IContainerRegistry registry, TInterface instance)
        {
            return registry.RegisterInstance(typeof(TInterface), instance);
        }

        public static IContainerRegistry RegisterInstance<TInterface>(this IContainerRegistry registry, TInterface instance, string name)
        {
            return registry.RegisterInstance(typeof(TInterface), instance, name);
        }

        public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom
        {
            return registry.RegisterSingleton(typeof(TFrom), typeof(TTo));
        }

        public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry registry, string name) where TTo : TFrom
        {
            return registry.RegisterSingleton(typeof(TFrom), typeof(TTo), name);
        }

        public static IContainerRegistry RegisterSingleton<T>(this IContainerRegistry registry)
        {
            return registry.RegisterSingleton(typeof(T), typeof(T));
        }

        public static IContainerRegistry RegisterSingleton<T>(this IContainerRegistry registry, Func<T> factoryMethod)
        {
            return registry.RegisterSingleton(typeof(T), _ => factoryMethod());
        }

        public static IContainerRegistry RegisterSingleton<T>(this IContainerRegistry registry, Func<IContainerProvider, T> factoryMethod)
        {
            return registry.RegisterSingleton(typeof(T), p => factoryMethod(p));
        }

        public static IContainerRegistry RegisterManySingleton<T>(this IContainerRegistry registry, params Type[] serviceTypes)
        {
            return registry.RegisterManySingleton(typeof(T), serviceTypes);
        }

        public static IContainerRegistry Register<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom
        {
            return registry.Register(typeof(TFrom), typeof(TTo));
        }

        public static IContainerRegistry Register<TFrom, TTo>(this IContainerRegistry registry, string name) where TTo : TFrom
        {
            return registry.Register(typeof(TFrom), typeof(TTo), name);
        }

        public static IContainerRegistry Register<T>(this IContainerRegistry registry)
        {
            return registry.Register(typeof(T), typeof(T));
        }

        public static IContainerRegistry Register<T>(this IContainerRegistry registry, Func<IContainerProvider, T> factoryMethod)
        {
            return registry.Register(typeof(T), p => factoryMethod(p));
        }

        public static IContainerRegistry RegisterMany<T>(this IContainerRegistry registry, params Type[] serviceTypes)
        {
            return registry.RegisterMany(typeof(T), serviceTypes);
        }
    }
}

namespace Prism.DryIoc
{
    using Prism.Ioc;

    public class DryIocContainerExtension : IContainerExtension
    {
        public DryIocContainerExtension()
        {
            Instance = new Container();
            Instance.RegisterInstance(typeof(IContainerProvider), this);
            Instance.RegisterInstance(typeof(IContainerRegistry), this);
            Instance.RegisterInstance(typeof(IContainerExtension), this);
        }

        public Container Instance { get; }

        /// <summary>
        /// Prism 8's DryIoc extension wraps resolution failures in ContainerResolutionException;
        /// this stub passes on whatever the container throws, here and in the other Resolve
        /// overloads.
        /// </summary>
        public object Resolve(Type type)
        {
            return Instance.Resolve(type);
        }

        public object Resolve(Type type, params (Type Type, object Instance)[] parameters)
        {
            var overrides = new Dictionary<Type, object>();
            foreach (var parameter in parameters)
                overrides[parameter.Type] = parameter.Instance;
            return Instance.Resolve(type, null, overrides);
        }

        public object Resolve(Type type, string name)
        {
            return Instance.Resolve(type, name, null);
        }

        public IContainerRegistry RegisterInstance(Type type, object instance)
        {
            Instance.RegisterInstance(type, instance);
            return this;
        }

        public IContainerRegistry RegisterInstance(Type type, object instance, string name)
        {
            Instance.RegisterInstance(type, instance, name);
            return this;
        }

        public IContainerRegistry RegisterSingleton(Type from, Type to)
        {
            Instance.Register(from, to, true);
            return this;
        }

        public IContainerRegistry RegisterSingleton(Type from, Type to, string name)
        {
            Instance.Register(from, to, true, name);
            return this;
        }

        public IContainerRegistry RegisterSingleton(Type type, Func<IContainerProvider, object> factoryMethod)
        {
            Instance.RegisterDelegate(type, () => factoryMethod(this), true);
            return this;
        }

        public IContainerRegistry RegisterManySingleton(Type type, params Type[] serviceTypes)
        {
            Instance.RegisterMany(type, serviceTypes, true);
            return this;
        }

        public IContainerRegistry Register(Type from, Type to)
        {
            Instance.Register(from, to, false);
            return this;
        }

        public IContainerRegistry Register(Type from, Type to, string name)
        {
            Instance.Register(from, to, false, name);
            return this;
        }

        public IContainerRegistry Register(Type type, Func<IContainerProvider, object> factoryMethod)
        {
            Instance.RegisterDelegate(type, () => factoryMethod(this), false);
            return this;
        }

        public IContainerRegistry RegisterMany(Type type, params Type[] serviceTypes)
        {
            Instance.RegisterMany(type, serviceTypes, false);
            return this;
        }
    }
}
