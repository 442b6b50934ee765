using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        Host.Load(args.Length > 0 ? args[0] : "Menu");
        float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 10f;
        var shown = new Dictionary<Text, string>();
        for (int frame = 0; frame < Mathf.RoundToInt(seconds / Time.fixedDeltaTime); frame++)
        {
            Host.Step();
            foreach (Text text in Resources.FindObjectsOfTypeAll<Text>())
            {
                string now = text.gameObject.activeInHierarchy ? text.text : "";
                if (now != (shown.TryGetValue(text, out string before) ? before : ""))
                {
                    shown[text] = now;
                    if (now != "")
                        Debug.LogFormat("Screen text {0}: {1}", text.name, now);
                }
            }
        }
        Host.Quit();
    }
}
