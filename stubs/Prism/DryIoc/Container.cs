// Stand-in for DryIoc: the container behind Prism.DryIoc (registrations, singletons, named services,
// constructor injection with the constructor whose arguments resolve, Lazy<T>/Func<T>, open generics).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DryIoc
{
    public interface IContainer
    {
        object Resolve(Type serviceType);

        T Resolve<T>();
    }

    /// <summary>
    /// Unlike DryIoc's Container, this stub is not IDisposable and has no scopes, so it never
    /// disposes the singletons it built.
    /// </summary>
    public class Container : IContainer
    {
        private sealed class Registration
        {
            public Type ImplementationType;
            public Func<object> Factory;
            public bool IsSingleton;
            public bool HasInstance;
            public object Instance;
        }

        [ThreadStatic]
        private static HashSet<Type> _underConstruction;

        /// <summary>
        /// One registration is kept per type and name, so a later registration replaces an earlier
        /// one. DryIoc keeps each of them, for example for ResolveMany.
        /// </summary>
        private readonly Dictionary<(Type, string), Registration> _registrations = new Dictionary<(Type, string), Registration>();

        public Container()
        {
            RegisterInstance(typeof(IContainer), this);
        }

        public void RegisterInstance(Type serviceType, object instance, string name = null)
        {
            Add(serviceType, name, new Registration { IsSingleton = true, HasInstance = true, Instance = instance });
        }

        public void Register(Type serviceType, Type implementationType, bool singleton, string name = null)
        {
            Add(serviceType, name, new Registration { ImplementationType = implementationType, IsSingleton = singleton });
        }

        public void RegisterDelegate(Type serviceType, Func<object> factory, bool singleton, string name = null)
        {
            Add(serviceType, name, new Registration { Factory = factory, IsSingleton = singleton });
        }

        public void RegisterMany(Type implementationType, Type[] serviceTypes, bool singleton)
        {
            var registration = new Registration { ImplementationType = implementationType, IsSingleton = singleton };
            foreach (var serviceType in serviceTypes.Length == 0 ? implementationType.GetInterfaces().Append(implementationType) : serviceTypes)
                Add(serviceType, null, registration);
        }

        public object Resolve(Type serviceType)
        {
            return Resolve(serviceType, null, null);
        }

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T));
        }

        public object Resolve(Type serviceType, string name, IDictionary<Type, object> overrides)
        {
            if (name == null && overrides != null && overrides.TryGetValue(serviceType, out var instance))
                return instance;

            var registration = Find(serviceType, name);
            if (registration != null)
                return Create(registration, overrides);
            if (name != null)
                throw new InvalidOperationException($"Unable to resolve {serviceType} with name '{name}': it is not registered.");

            if (serviceType.IsGenericType && serviceType.GetGenericTypeDefinition() == typeof(Lazy<>))
                return CallGeneric(nameof(MakeLazy), serviceType.GetGenericArguments()[0], overrides);
            if (serviceType.IsGenericType && serviceType.GetGenericTypeDefinition() == typeof(Func<>))
                return CallGeneric(nameof(MakeFunc), serviceType.GetGenericArguments()[0], overrides);
            // Any concrete class is built even if it was never registered. Plain DryIoc throws for
            // such a type unless its rules allow dynamic registration of concrete types.
            if (IsConstructible(serviceType))
                return Construct(serviceType, overrides, new HashSet<Type>());

            throw new InvalidOperationException($"Unable to resolve {serviceType}: it is not registered.");
        }

        private void Add(Type serviceType, string name, Registration registration)
        {
            lock (_registrations)
                _registrations[(serviceType, name)] = registration;
        }

        private Registration Find(Type serviceType, string name)
        {
            lock (_registrations)
            {
                if (_registrations.TryGetValue((serviceType, name), out var registration))
                    return registration;
                if (!serviceType.IsGenericType || serviceType.IsGenericTypeDefinition
                    || !_registrations.TryGetValue((serviceType.GetGenericTypeDefinition(), name), out var open))
                    return null;

                // An open generic registration is closed over the asked type arguments, once per closed type.
                var closed = new Registration
                {
                    ImplementationType = open.ImplementationType.MakeGenericType(serviceType.GetGenericArguments()),
                    IsSingleton = open.IsSingleton
                };
                _registrations[(serviceType, name)] = closed;
                return closed;
            }
        }

        private object Create(Registration registration, IDictionary<Type, object> overrides)
        {
            if (!registration.IsSingleton)
                return registration.Factory != null ? registration.Factory() : Construct(registration.ImplementationType, overrides, new HashSet<Type>());

            // A singleton is built once, without the caller's overrides, so it never keeps a page's services.
            lock (registration)
            {
                if (!registration.HasInstance)
                {
                    registration.Instance = registration.Factory != null ? registration.Factory() : Construct(registration.ImplementationType, null, new HashSet<Type>());
                    registration.HasInstance = true;
                }
                return registration.Instance;
            }
        }

        private static bool IsConstructible(Type type)
        {
            return type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && type != typeof(string)
                && !typeof(Delegate).IsAssignableFrom(type);
        }

        private object Construct(Type type, IDictionary<Type, object> overrides, HashSet<Type> path)
        {
            var constructor = SelectConstructor(type, overrides, path);
            if (constructor == null)
                throw new InvalidOperationException($"Unable to resolve {type}: no public constructor has arguments that all resolve.");

            _underConstruction = _underConstruction ?? new HashSet<Type>();
            if (!_underConstruction.Add(type))
                throw new InvalidOperationException($"Unable to resolve {type}: recursive dependency.");
            try
            {
                var arguments = constructor.GetParameters()
                    .Select(p => p.HasDefaultValue && !CanResolve(p.ParameterType, overrides, new HashSet<Type>())
                        ? p.DefaultValue
                        : Resolve(p.ParameterType, null, overrides))
                    .ToArray();
                return constructor.Invoke(arguments);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                throw new InvalidOperationException($"Unable to resolve {type}: its constructor failed: {ex.InnerException.Message}", ex.InnerException);
            }
            finally
            {
                _underConstruction.Remove(type);
            }
        }

        private ConstructorInfo SelectConstructor(Type type, IDictionary<Type, object> overrides, HashSet<Type> path)
        {
            if (!path.Add(type))
                return null;
            try
            {
                return type.GetConstructors()
                    .OrderByDescending(c => c.GetParameters().Length)
                    .FirstOrDefault(c => c.GetParameters().All(p => p.HasDefaultValue || CanResolve(p.ParameterType, overrides, path)));
            }
            finally
            {
                path.Remove(type);
            }
        }

        private bool CanResolve(Type type, IDictionary<Type, object> overrides, HashSet<Type> path)
        {
            if (overrides != null && overrides.ContainsKey(type))
                return true;
            if (Find(type, null) != null)
                return true;
            if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(Lazy<>) || type.GetGenericTypeDefinition() == typeof(Func<>)))
                return CanResolve(type.GetGenericArguments()[0], overrides, path);
            return IsConstructible(type) && SelectConstructor(type, overrides, path) != null;
        }

        private object CallGeneric(string methodName, Type typeArgument, IDictionary<Type, object> overrides)
        {
            return typeof(Container).GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Instance)
                .MakeGenericMethod(typeArgument)
                .Invoke(this, new object[] { overrides });
        }

        private Lazy<T> MakeLazy<T>(IDictionary<Type, object> overrides)
        {
            return new Lazy<T>(() => (T)Resolve(typeof(T), null, overrides));
        }

        private Func<T> MakeFunc<T>(IDictionary<Type, object> overrides)
        {
            return () => (T)Resolve(typeof(T), null, overrides);
        }
    }
}
