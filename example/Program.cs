using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        Host.Load(args.Length > 0 ? args[0] : "Menu");
        Host.Run(args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 10f);
        foreach (Text text in Resources.FindObjectsOfTypeAll<Text>())
            if (text.gameObject.activeInHierarchy && text.text != "")
                Debug.LogFormat("Screen text {0}: {1}", text.name, text.text);
        Host.Quit();
    }
}
