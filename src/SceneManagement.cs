/*
 * Thin static wrapper over Unity's SceneManager: reads the active scene's name and build index,
 * and loads a scene by name or index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class SceneManagement
{
    public static string Name
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    public static int Index
    {
        get { return SceneManager.GetActiveScene().buildIndex; }
    }

    public static void Load(string name)
    {
        SceneManager.LoadScene(name);
    }

    public static void Load(int index)
    {
        SceneManager.LoadScene(index);
    }
}
