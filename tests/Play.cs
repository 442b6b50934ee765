/*
 * Shared helpers: Scene resets the host, registers the scenes and loads one by name; Logged tests
 * for an exact line in the host log.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static void Scene(string name)
    {
        Host.Reset();
        Scenes.Register();
        Host.Load(name);
    }

    public static bool Logged(string line) => Host.Log.Contains(line);
}
