/*
 * Caches one Unity object per exact runtime type; Get returns the cached object or, failing that,
 * finds one in the scene and caches it.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Locator
{
    private static readonly Dictionary<System.Type, Object> registry = new Dictionary<System.Type, Object>();

    public static void Add(Object obj)
    {
        Add(obj, false);
    }

    public static void Add(Object obj, bool replace)
    {
        if (obj == null)
            return;

        System.Type type = obj.GetType();
        Object current;
        // Without replace, a live entry keeps its slot; a destroyed one compares equal to null in
        // Unity and is overwritten.
        if (!replace && registry.TryGetValue(type, out current) && current != null)
            return;

        registry[type] = obj;
    }

    public static T Get<T>() where T : Object
    {
        Object current;
        if (registry.TryGetValue(typeof(T), out current) && current != null)
            return (T)current;

        T found = Object.FindObjectOfType<T>();
        if (found != null)
            registry[typeof(T)] = found;

        return found;
    }
}
