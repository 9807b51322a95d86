using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Hands out services. Scene services are looked up in the loaded scenes when none is registered
/// (a named one by its object's name); external services (plain objects and data assets) are
/// registered by the installer that builds them.
/// </summary>
public class ServiceLocator
{
    public static readonly ServiceLocator Main = new ServiceLocator();

    private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
    private readonly Dictionary<string, object> externalServices = new Dictionary<string, object>();

    private static bool IsAlive(object service)
    {
        UnityEngine.Object unityObject = service as UnityEngine.Object;
        return service != null && (ReferenceEquals(unityObject, null) || unityObject != null);
    }

    public void AddService<T>(T service)
    {
        services[typeof(T)] = service;
    }

    public T GetService<T>()
    {
        object service;
        if (services.TryGetValue(typeof(T), out service) && IsAlive(service))
        {
            return (T)service;
        }
        return (T)(object)UnityEngine.Object.FindObjectOfType(typeof(T));
    }

    public T GetService<T>(string name) where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(s => s.gameObject.name == name);
    }

    public void AddExternalService<T>(T service, string name = null)
    {
        externalServices[typeof(T).FullName + "/" + name] = service;
    }

    public void ReAddExternalService<T>(T service)
    {
        AddExternalService(service);
    }

    public T GetExternalService<T>(string name = null)
    {
        object service;
        if (externalServices.TryGetValue(typeof(T).FullName + "/" + name, out service) && IsAlive(service))
        {
            return (T)service;
        }
        return default(T);
    }
}
