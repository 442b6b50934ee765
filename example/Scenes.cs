/*
 * Registers each scene name with its builder method and provides the object helpers that all
 * builders share. Make creates a named object under an optional parent at a local position, and
 * Add and Label build on Make.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void Register()
    {
        Host.Scene("Menu", Menu);
        Host.Scene("Horde", Horde);
        Host.Scene("Helicopter", Helicopter);
        Host.Scene("Tutorial", Tutorial);
        Host.Scene("Tutorial2", Tutorial2);
        Host.Scene("Props", Props);
        Host.Scene("Effects", Effects);
    }

    public static GameObject Make(string name, Transform parent = null, Vector3 position = default(Vector3))
    {
        var go = new GameObject(name);
        // Passing false keeps the new object's local values, so the position set below is relative
        // to the parent, or a world position when there is no parent.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component => Make(name, parent).AddComponent<T>();

    public static Text Label(string name, string text, Transform parent = null)
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }
}
