/*
 * Loads a ScriptableObject from Resources by name, or creates a fresh unsaved instance when no
 * asset of that name is found.
 */
using UnityEngine;

public static class AdNetworkSettingsHelper
{
    public static T GetResourceInstance<T>(string folder, string resourcesFolder, string name, string extension) where T : ScriptableObject
    {
        T instance = Resources.Load<T>(name);
        if (instance == null)
            instance = ScriptableObject.CreateInstance<T>();
        return instance;
    }
}
