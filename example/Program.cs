using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    static readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();

    public static void Main(string[] args)
    {
        Scenes.Register();
        Host.Load(args.Length > 0 ? args[0] : "Menu");
        Wait(args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 10f);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
            try
            {
                if (words.Length > 0)
                    Do(words);
            }
            catch (Exception e)
            {
                Console.WriteLine("Cannot do '" + line.Trim() + "': " + (e.InnerException ?? e).Message);
            }
        }
        Host.Quit();
    }

    static void Do(string[] words)
    {
        switch (words[0])
        {
            case "wait":
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "click":
                ((Button)Part(words[1], "Button")).onClick.Invoke();
                break;
            case "press":
                Host.Press(Enum.Parse<KeyCode>(words[1]));
                break;
            case "move":
                Find(words[1]).transform.position = Find(words[2]).transform.position;
                break;
            case "set":
                Component part = Part(words[1], words[2]);
                FieldInfo field = Field(part.GetType(), words[3]);
                PropertyInfo property = part.GetType().GetProperty(words[3]);
                if (field != null)
                    field.SetValue(part, Value(words[4], field.FieldType));
                else if (property != null && property.CanWrite)
                    property.SetValue(part, Value(words[4], property.PropertyType));
                else
                    throw new MissingMemberException(words[2] + " has no field or property " + words[3]);
                break;
            case "call":
                Component target = Part(words[1], words[2]);
                string[] given = words.Skip(4).ToArray();
                MethodInfo method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == words[3] && m.GetParameters().Length == given.Length)
                    ?? throw new MissingMethodException(words[2] + " has no public method " + words[3] + " taking " + given.Length + " values");
                method.Invoke(target, method.GetParameters().Select((p, i) => Value(given[i], p.ParameterType)).ToArray());
                break;
            case "destroy":
                UnityEngine.Object.Destroy(Find(words[1]));
                break;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
    }

    static void Wait(float seconds)
    {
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
    }

    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

    static Component Part(string name, string type)
    {
        GameObject go = Find(name);
        return go.GetComponentsInChildren<Component>().FirstOrDefault(c => c.gameObject == go && c.GetType().Name == type)
            ?? throw new ArgumentException(name + " has no " + type);
    }

    static FieldInfo Field(Type type, string name)
    {
        for (; type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (field != null && (field.IsPublic || field.IsDefined(typeof(SerializeField))))
                return field;
        }
        return null;
    }

    static object Value(string text, Type type)
    {
        if (type == typeof(Vector3))
        {
            float[] xyz = text.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(xyz[0], xyz[1], xyz[2]);
        }
        return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }
}
