// Stand-in for the Unity engine's object model (objects, game objects, components, behaviours), run headless by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? ReferenceEquals(this, o) : other == null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public static T Instantiate<T>(T original) where T : Object => Engine.Instantiate(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Instantiate(original, position, rotation);
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
        public static void DontDestroyOnLoad(Object target) => Engine.Root(target).keepOnLoad = true;
        public static T FindObjectOfType<T>() where T : Object => Engine.Live().SelectMany(g => g.Components<T>()).FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab, keepOnLoad;
        bool active = true;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; internal set; }
        public GameObject gameObject => this;

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool prefab)
        {
            this.name = name;
            this.prefab = prefab;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (transform.parent ? transform.parent.gameObject.activeInHierarchy : !prefab);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool before = activeInHierarchy;
            active = value;
            Engine.ActivityChanged(this, before);
        }

        internal void SetActiveSilently(bool value) => active = value;

        internal IEnumerable<T> Components<T>() => components.Where(c => !c.destroyed).OfType<T>();

        public T GetComponent<T>() => Components<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        void Collect<T>(List<T> found)
        {
            if (!activeInHierarchy)
                return;
            found.AddRange(Components<T>());
            foreach (Transform child in transform)
                child.gameObject.Collect(found);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type needed in require.types)
                    if (GetComponent(needed) == null)
                        AddComponent(needed);
            if (type == typeof(RectTransform))
                return transform is RectTransform ? transform : Engine.MakeRect(this);
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (!Engine.loading && activeInHierarchy)
                Engine.Enable(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.go = this;
            components.Add(component);
            Engine.pendingStart.Add(component);
        }

        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);

        public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var c in components.ToArray())
                received |= !c.destroyed && Engine.Send(c, methodName);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, live, started;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, options);
        internal virtual bool Enabled => true;
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                if (awoken && !destroyed && go.activeInHierarchy)
                {
                    if (value)
                        Engine.Enable(this);
                    else
                        Engine.Disable(this);
                }
            }
        }

        public bool isActiveAndEnabled => isEnabled && go.activeInHierarchy;
        internal override bool Enabled => isEnabled;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = Engine.Find(GetType(), methodName);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Engine.StartCoroutine(this, (IEnumerator)method.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName) => Engine.coroutines.ForEach(c => c.stopped |= c.owner == (object)this && c.methodName == methodName);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.stopped = true; }
        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time });
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal float resumeAt;
        internal int frame;
        internal bool stopped, done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }
}
