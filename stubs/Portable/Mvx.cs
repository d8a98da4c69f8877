// Stand-in for MvvmCross 5's IoC and trace (MvvmCross is not served here): a small working
// container with constructor injection, written from this project's calls.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MvvmCross.Platform
{
    public static class Mvx
    {
        private static readonly ConcurrentDictionary<Type, Func<object>> Registrations = new ConcurrentDictionary<Type, Func<object>>();

        public static void RegisterType<TInterface, TType>() where TType : class, TInterface
            => Registrations[typeof(TInterface)] = () => IocConstruct(typeof(TType));

        public static void RegisterSingleton<TInterface>(TInterface instance)
            => Registrations[typeof(TInterface)] = () => instance;

        public static void RegisterLazySingleton(Type serviceType, Type implementationType)
        {
            var instance = new Lazy<object>(() => IocConstruct(implementationType));
            Registrations[serviceType] = () => instance.Value;
        }

        public static void RegisterDynamic(Type serviceType, Type implementationType)
            => Registrations[serviceType] = () => IocConstruct(implementationType);

        public static T Resolve<T>() => (T)Resolve(typeof(T));

        public static object Resolve(Type type)
        {
            // A missing registration throws InvalidOperationException here, whereas MvvmCross
            // throws its own MvxIoCResolveException.
            if (!Registrations.TryGetValue(type, out var factory))
                throw new InvalidOperationException("No registration for " + type);
            return factory();
        }

        public static T IocConstruct<T>() => (T)IocConstruct(typeof(T));

        /// <summary>
        /// Uses the public constructor with the most parameters and resolves each of them.
        /// </summary>
        public static object IocConstruct(Type type)
        {
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            return constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
        }

        public static void Trace(string format, params object[] args) => Platform.MvxTrace.TaggedTrace("mvx", Format(format, args));

        public static void Error(string format, params object[] args) => Platform.MvxTrace.TaggedTrace("error", Format(format, args));

        private static string Format(string format, object[] args) => args.Length == 0 ? format : string.Format(format, args);
    }
}

namespace MvvmCross.Platform.Platform
{
    public interface IMvxTrace
    {
        void Trace(string tag, string message);
    }

    public class MvxDebugTrace : IMvxTrace
    {
        public void Trace(string tag, string message) => System.Diagnostics.Trace.WriteLine(message, tag);
    }

    public static class MvxTrace
    {
        public static IMvxTrace Sink { get; set; } = new MvxDebugTrace();

        public static void TaggedTrace(string tag, string message) => Sink.Trace(tag, message);
    }
}

namespace MvvmCross.Platform.IoC
{
    public class TypeRegistration
    {
        public Type Service { get; set; }
        public Type Implementation { get; set; }
    }

    /// <summary>
    /// This class is empty here, whereas MvvmCross's MvxPropertyInjector sets a constructed
    /// object's properties from registered services.
    /// </summary>
    public class MvxPropertyInjector
    {
    }

    public static class MvxTypeExtensions
    {
        /// <summary>
        /// The non-abstract classes of the assembly that have a public constructor.
        /// </summary>
        public static IEnumerable<Type> CreatableTypes(this Assembly assembly)
            => assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && t.GetConstructors().Any());

        public static IEnumerable<Type> EndingWith(this IEnumerable<Type> types, string suffix)
            => types.Where(t => t.Name.EndsWith(suffix, StringComparison.Ordinal));

        public static IEnumerable<TypeRegistration> AsInterfaces(this IEnumerable<Type> types)
            => types.SelectMany(t => t.GetInterfaces().Select(i => new TypeRegistration { Service = i, Implementation = t }));

        public static IEnumerable<TypeRegistration> AsTypes(this IEnumerable<Type> types)
            => types.Select(t => new TypeRegistration { Service = t, Implementation = t });

        public static void RegisterAsLazySingleton(this IEnumerable<TypeRegistration> registrations)
        {
            foreach (var registration in registrations)
                Mvx.RegisterLazySingleton(registration.Service, registration.Implementation);
        }

        public static void RegisterAsDynamic(this IEnumerable<TypeRegistration> registrations)
        {
            foreach (var registration in registrations)
                Mvx.RegisterDynamic(registration.Service, registration.Implementation);
        }
    }
}
