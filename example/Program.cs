/*
 * Loads a scene through Host and advances it for a start-up period. It then reads commands from
 * standard input one line at a time until input ends, and finally quits. Each line is split into
 * words and dispatched by Do, and any failure is printed without stopping the loop. Commands find
 * active objects by name and components by type name, and they read or write members through
 * reflection, turning text into values with Value and printing values with Describe. Wait advances
 * time in fixed steps and prints each on-screen text whenever it changes, using the shown map to
 * remember what was printed before.
 */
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
    /// <summary>
    /// Holds the last text printed for each Text. An inactive label counts as "", so hiding a label
    /// and showing the same text again prints it again.
    /// </summary>
    static readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();

    public static void Main(string[] args)
    {
        Scenes.Register();
        // With no arguments, the "Menu" scene runs for 10 seconds. A second argument sets the
        // seconds and is parsed with the invariant culture, so "2.5" works in any locale.
        Host.Load(args.Length > 0 ? args[0] : "Menu");
        Wait(args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 10f);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A quoted run becomes one word without its quotes, and any other run of non-space
            // characters is a word. For example, set "Save Text" Text text "Try again" gives five
            // words: set, Save Text, Text, text and Try again.
            string[] words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
            try
            {
                if (words.Length > 0)
                    Do(words);
            }
            catch (Exception e)
            {
                // Reflection calls wrap errors thrown inside the called code, so the inner
                // exception's message is printed when there is one. A line with too few words also
                // ends up here, as an index error.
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
                // Copies the second object's world position onto the first object.
                Find(words[1]).transform.position = Find(words[2]).transform.position;
                break;
            case "set":
                Component part = Part(words[1], words[2]);
                FieldInfo field = Field(part.GetType(), words[3]);
                PropertyInfo property = part.GetType().GetProperty(words[3]);
                // A field wins over a property with the same name, and read-only properties are
                // rejected.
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
                // Takes the first public method with the given name and argument count. Overloads
                // with the same count are not told apart by parameter type.
                MethodInfo method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == words[3] && m.GetParameters().Length == given.Length)
                    ?? throw new MissingMethodException(words[2] + " has no public method " + words[3] + " taking " + given.Length + " values");
                method.Invoke(target, method.GetParameters().Select((p, i) => Value(given[i], p.ParameterType)).ToArray());
                break;
            case "show":
                GameObject go = Find(words[1]);
                // With a type name, every member from Members is printed with its value. Without
                // one, the command prints the object's position, rotation, direct children and
                // non-Transform components.
                if (words.Length > 2)
                {
                    Component shownPart = Part(words[1], words[2]);
                    Debug.LogFormat("{0} {1}: {2}", go.name, words[2], string.Join(", ", Members(shownPart.GetType()).Select(m => m.Name + " "
                        + Describe(m is FieldInfo f ? f.GetValue(shownPart) : ((PropertyInfo)m).GetValue(shownPart)))));
                }
                else
                    Debug.LogFormat("{0} at {1} turned {2}, children {3}, components {4}", go.name, go.transform.position, go.transform.eulerAngles,
                        Describe(go.transform.Cast<Transform>().Select(c => c.gameObject)),
                        Describe(Components(go).Where(c => !(c is Transform)).Select(c => c.GetType().Name)));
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
        // The number of steps is the seconds divided by the fixed time step, rounded. With a 0.02
        // step, 10 seconds gives 500 steps.
        for (int frame = 0; frame < Mathf.RoundToInt(seconds / Time.fixedDeltaTime); frame++)
        {
            Host.Step();
            // FindObjectsOfTypeAll also returns inactive texts. They count as empty, so they are
            // printed again when they reappear.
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

    /// <summary>
    /// GameObject.Find skips inactive objects, so hidden panels cannot be targeted by name.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

    static Component Part(string name, string type)
    {
        GameObject go = Find(name);
        // The type name must match the runtime type's short name exactly, so base-class names do
        // not match. When an object has two components of the same type, the first one wins.
        return Components(go).FirstOrDefault(c => c.GetType().Name == type)
            ?? throw new ArgumentException(name + " has no " + type);
    }

    /// <summary>
    /// Keeps only the components on the object itself and drops those on its children.
    /// </summary>
    static IEnumerable<Component> Components(GameObject go) => go.GetComponentsInChildren<Component>().Where(c => c.gameObject == go);

    /// <summary>
    /// Members yields a subclass's fields before its base classes' fields, so a field redeclared
    /// lower in the hierarchy is the one found.
    /// </summary>
    static FieldInfo Field(Type type, string name) => Members(type).OfType<FieldInfo>().FirstOrDefault(f => f.Name == name);

    static IEnumerable<MemberInfo> Members(Type type)
    {
        // Walks from the given type up to, but not including, Component. A type not derived from
        // Component would walk past object and fail.
        for (; type != typeof(Component); type = type.BaseType)
        {
            // A private field counts only when it is marked SerializeField. A property must be
            // public and take no index.
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    yield return field;
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                if (property.GetIndexParameters().Length == 0)
                    yield return property;
        }
    }

    static string Describe(object value)
    {
        // A destroyed object compares as false and prints as "none". An inactive object gets an
        // "(inactive)" suffix.
        if (value is GameObject go)
            return go ? go.name + (go.activeSelf ? "" : " (inactive)") : "none";
        if (value is Material material)
            return material.color.ToString();
        if (value is UnityEngine.Object o)
            return o ? o.name : "none";
        // Strings are enumerable too, so they are excluded here and print as text rather than as
        // characters. Nested collections are described recursively.
        if (value is System.Collections.IEnumerable items && !(value is string))
            return "[" + string.Join(", ", items.Cast<object>().Select(Describe)) + "]";
        return value == null ? "none" : Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    static object Value(string text, Type type)
    {
        // A vector is written as three comma-separated numbers, such as "0,1.5,-2". With fewer
        // than three parts, the indexing fails.
        if (type == typeof(Vector3))
        {
            float[] xyz = text.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(xyz[0], xyz[1], xyz[2]);
        }
        // Enums are parsed by member name or number. Every other type goes through
        // Convert.ChangeType, so only convertible types such as numbers, bool and string can be
        // set.
        return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }
}
