// Stand-in for the Unity engine's runtime services: time, logging, attributes, input, application info, player prefs and resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Debug.DrawRay has an empty body here, so it draws nothing, while Unity draws a line in the
    /// Scene view.
    /// </summary>
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 1f / 60f;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Write(message?.ToString() ?? "Null");
        public static void LogFormat(string format, params object[] args) => Engine.Write(string.Format(CultureInfo.InvariantCulture, format, args));
        public static void LogWarning(object message) => Engine.Write("Warning: " + message);
        public static void LogError(object message) => Engine.Write("Error: " + message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// DrawWireSphere has an empty body and draws nothing, while Unity draws a wire sphere
        /// gizmo in the Scene view.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public abstract class PropertyAttribute : Attribute { }
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] types;
        public RequireComponent(params Type[] types) { this.types = types; }
    }

    public enum KeyCode
    {
        U = 117
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
    }

    public enum SystemLanguage { Portuguese, Spanish, Russian, Unknown }

    public static class Application
    {
        static readonly string[] codes = { "pt", "es", "ru" };
        static readonly AssemblyName entry = (Assembly.GetEntryAssembly() ?? typeof(Application).Assembly).GetName();

        public static SystemLanguage systemLanguage
        {
            get
            {
                // Only Portuguese, Spanish and Russian UI cultures are recognised, by their
                // position in codes matching the enum order. Every other culture gives Unknown,
                // whereas Unity reports many more languages.
                int index = Array.IndexOf(codes, CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
                return index < 0 ? SystemLanguage.Unknown : (SystemLanguage)index;
            }
        }

        /// <summary>
        /// Built from the entry assembly's name and version, not from player settings as in Unity.
        /// </summary>
        public static string identifier => "com.headless." + entry.Name;
        public static string version => entry.Version.ToString(2);
    }

    public static class PlayerPrefs
    {
        internal static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        internal static Dictionary<string, int> values;

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;

        public static void Save()
        {
            if (values != null)
                File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class TextAsset : Object { public string text { get; internal set; } }
    public class Texture : Object { }
    public class Sprite : Object { }

    public static class Resources
    {
        static readonly string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            string directory = Path.Combine(folder, Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(directory) ? Directory.GetFiles(directory, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null)
                return null;
            // Image files come back as Sprite or Texture objects that carry only a name and no
            // pixel data, unlike Unity, which loads the image.
            bool image = file.EndsWith(".png") || file.EndsWith(".jpg");
            string name = Path.GetFileName(path);
            if (!image && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                return new TextAsset { name = name, text = File.ReadAllText(file) };
            if (image && systemTypeInstance == typeof(Sprite))
                return new Sprite { name = name };
            if (image && systemTypeInstance.IsAssignableFrom(typeof(Texture)))
                return new Texture { name = name };
            return null;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Engine.InScene().SelectMany(g => g.Components<T>()).ToArray();
    }

    public static class RenderSettings
    {
        public static Color ambientLight = Color.gray;
    }
}
