using System;
using System.Collections.Generic;

/// <summary>
/// The one service registry of the program. The parts call it by several names: Register and Add
/// store an instance under T, Resolve, Create2, Get and GetInstance return the instance stored
/// under T. It lives in the global namespace because 003 and 004 call it without a using.
/// </summary>
public static class ServiceLocator
{
    private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

    public static void Register<T>(T service)
    {
        lock (services)
        {
            services[typeof(T)] = service;
        }
    }

    public static void Add<T>(T service)
    {
        Register<T>(service);
    }

    /// <summary>
    /// Throws InvalidOperationException when nothing is registered under T.
    /// </summary>
    public static T Resolve<T>()
    {
        object service;
        lock (services)
        {
            if (!services.TryGetValue(typeof(T), out service))
            {
                throw new InvalidOperationException("No service registered for " + typeof(T).FullName);
            }
        }
        return (T)service;
    }

    public static T Create2<T>()
    {
        return Resolve<T>();
    }

    public static T Get<T>()
    {
        return Resolve<T>();
    }

    public static T GetInstance<T>()
    {
        return Resolve<T>();
    }
}
