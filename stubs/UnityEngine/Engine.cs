// Stand-in for the Unity engine's player loop: scene objects, messages, coroutines, cloning, destruction and scene loads on a simulated clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal class Invocation { internal MonoBehaviour owner; internal string method; internal float at; }
        internal class Scene { internal string name; internal int index; internal Action build; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> pendingStart = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(Object target, float at)> destroys = new List<(Object, float)>();
        internal static readonly List<Scene> scenes = new List<Scene>();
        internal static readonly List<string> log = new List<string>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        internal static Scene activeScene = new Scene { name = "", index = -1 };
        internal static Scene pendingScene;
        internal static bool loading, started;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static IEnumerable<GameObject> Live() => objects.ToArray().Where(g => g.activeInHierarchy);
        internal static IEnumerable<GameObject> InScene() => objects.Where(g => !g.destroyed && !Root(g).prefab);
        internal static GameObject Root(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).transform.root.gameObject;

        internal static void Write(string line)
        {
            log.Add(line);
            Console.WriteLine(line);
        }

        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name);
            return methods[(type, name)] = found;
        }

        internal static bool Send(Component c, string name, object arg = null)
        {
            MethodInfo method = Find(c.GetType(), name);
            if (method == null)
                return false;
            try
            {
                object result = method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine && c is MonoBehaviour behaviour)
                    behaviour.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
            return true;
        }

        internal static void LogException(Exception e)
        {
            string at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Write("Exception: " + e.GetType().Name + ": " + e.Message + (at == null ? "" : " " + at));
        }

        internal static void Enable(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (!c.live && c.Enabled && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                c.live = true;
                Send(c, "OnEnable");
            }
        }

        internal static void Disable(Component c)
        {
            if (!c.live)
                return;
            c.live = false;
            Send(c, "OnDisable");
        }

        internal static void ActivityChanged(GameObject go, bool before)
        {
            if (loading || before == go.activeInHierarchy)
                return;
            if (before)
                Deactivate(go);
            else
                Activate(go);
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                Enable(c);
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf)
                    Activate(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Disable(c);
                coroutines.ForEach(r => r.stopped |= r.owner == (object)c);
            }
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf)
                    Deactivate(child.gameObject);
        }

        internal static RectTransform MakeRect(GameObject go)
        {
            Transform old = go.transform;
            var rect = new RectTransform { go = go, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            go.components[0] = rect;
            go.transform = rect;
            if (old.parent)
            {
                old.parent.children[old.parent.children.IndexOf(old)] = rect;
                rect.parentTransform = old.parent;
            }
            foreach (Transform child in old)
            {
                child.parentTransform = rect;
                rect.children.Add(child);
            }
            return rect;
        }

        // Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { owner = owner, methodName = name };
            coroutine.stack.Push(routine);
            coroutines.Add(coroutine);
            Resume(coroutine);
            return coroutine;
        }

        static void Resume(Coroutine c)
        {
            while (!c.stopped && c.stack.Count > 0)
            {
                bool moved;
                try
                {
                    moved = c.stack.Peek().MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    c.stopped = true;
                    break;
                }
                if (c.stopped)
                    break;
                if (!moved)
                {
                    c.stack.Pop();
                    continue;
                }
                object current = c.stack.Peek().Current;
                if (current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.waitingFor = current;
                c.frame = Time.frameCount;
                if (current is WaitForSeconds wait)
                    c.resumeAt = Time.time + wait.seconds;
                return;
            }
            c.done = true;
            coroutines.Remove(c);
        }

        static bool Ready(Coroutine c)
        {
            if (c.frame == Time.frameCount)
                return false;
            switch (c.waitingFor)
            {
                case WaitForSeconds _: return Time.time >= c.resumeAt;
                case CustomYieldInstruction custom: return !custom.keepWaiting;
                case Coroutine other: return other.done || other.stopped;
                default: return true;
            }
        }

        // Frames

        internal static void Boot()
        {
            if (started)
                return;
            started = true;
            System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            var seen = new HashSet<string>();
            var pending = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            var game = new List<Assembly>();
            while (pending.Count > 0)
            {
                Assembly assembly = pending.Dequeue();
                if (!seen.Add(assembly.FullName) || assembly.FullName.StartsWith("System") || assembly.FullName.StartsWith("Microsoft"))
                    continue;
                if (assembly.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine"))
                    game.Add(assembly);
                foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
                    if (!seen.Contains(reference.FullName) && !reference.Name.StartsWith("System") && !reference.Name.StartsWith("Microsoft"))
                        try { pending.Enqueue(Assembly.Load(reference)); } catch (Exception) { }
            }
            foreach (Type type in game.SelectMany(a => a.GetTypes()))
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (method.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)))
                        try { method.Invoke(null, null); } catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        internal static void Frame()
        {
            Boot();
            float dt = Time.fixedDeltaTime;
            Time.frameCount++;
            Time.realtimeSinceStartup += dt;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            keys.Clear();
            keys.UnionWith(pressed);
            pressed.Clear();

            foreach (Component c in pendingStart.ToArray())
            {
                if (c.destroyed)
                    pendingStart.Remove(c);
                else if (c.awoken && c.Enabled && c.gameObject.activeInHierarchy)
                {
                    pendingStart.Remove(c);
                    c.started = true;
                    Send(c, "Start");
                }
            }
            if (Time.deltaTime > 0f)
            {
                Broadcast("FixedUpdate");
                Physics.Step(Time.deltaTime);
            }
            Broadcast("Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.stopped || c.owner.destroyed)
                    coroutines.Remove(c);
                else if (Ready(c))
                    Resume(c);
            }
            foreach (Invocation i in invokes.Where(i => Time.time >= i.at).ToArray())
            {
                invokes.Remove(i);
                if (!i.owner.destroyed)
                    Send(i.owner, i.method);
            }
            foreach (Animator animator in Live().SelectMany(g => g.Components<Animator>()).Where(a => a.enabled).ToArray())
                foreach (Component c in animator.gameObject.components.ToArray())
                    if (c.started && c.Enabled)
                        Send(c, "OnAnimatorIK", 0);
            foreach (var d in destroys.Where(d => Time.time >= d.at).ToArray())
            {
                destroys.Remove(d);
                DestroyNow(d.target);
            }
            if (pendingScene != null)
                LoadNow(pendingScene);
        }

        static void Broadcast(string message)
        {
            foreach (GameObject go in Live().ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c.started && c.Enabled && !c.destroyed && go.activeInHierarchy)
                        Send(c, message);
        }

        // Objects

        internal static void Destroy(Object target, float delay)
        {
            if (target)
                destroys.Add((target, Time.time + delay));
        }

        static void DestroyNow(Object target)
        {
            if (!target)
                return;
            if (target is Component component)
            {
                Disable(component);
                if (component.awoken)
                    Send(component, "OnDestroy");
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            var go = (GameObject)target;
            if (go.activeInHierarchy)
                Deactivate(go);
            Forget(go);
            go.transform.parent?.children.Remove(go.transform);
        }

        static void Forget(GameObject go)
        {
            foreach (Transform child in go.transform)
                Forget(child.gameObject);
            foreach (Component c in go.components)
            {
                if (c.awoken)
                    Send(c, "OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = (original as Component)?.gameObject ?? (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool wasLoading = loading;
            loading = true;
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, pair.Value, map);
            clone.transform.localPosition = position ?? source.transform.position;
            clone.transform.localRotation = rotation ?? source.transform.rotation;
            loading = wasLoading;
            if (!loading && clone.activeInHierarchy)
                Activate(clone);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            clone.SetActiveSilently(source.activeSelf);
            if (source.transform is RectTransform)
                MakeRect(clone);
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform)
            {
                GameObject childClone = CloneTree(child.gameObject, map);
                childClone.transform.parentTransform = clone.transform;
                clone.transform.children.Add(childClone.transform);
            }
            return clone;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType) && (engineType || f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        f.SetValue(to, CloneValue(f.GetValue(from), map));
            }
        }

        static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _: return value;
                case Array array:
                    var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                        copy.SetValue(CloneValue(array.GetValue(i), map), i);
                    return copy;
                case Events.UnityEvent e: return e.CloneFor(map);
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                        newList.Add(CloneValue(item, map));
                    return newList;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || !(type.IsValueType || type.IsDefined(typeof(SerializableAttribute))) || !type.IsValueType && type.Assembly == typeof(object).Assembly)
                return value;
            object result = type.IsValueType ? value : Activator.CreateInstance(type, true);
            for (Type t = type; t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(result, CloneValue(f.GetValue(value), map));
            return result;
        }

        // Scenes

        internal static void LoadNow(Scene scene)
        {
            pendingScene = null;
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToArray())
                DestroyNow(go);
            activeScene = scene;
            loading = true;
            int first = objects.Count;
            try
            {
                scene.build();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject go in objects.Skip(first).Where(g => g.transform.parent == null && g.activeInHierarchy).ToArray())
                Activate(go);
            Write("Loaded scene " + scene.name);
            foreach (GameObject go in Live().ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c.Enabled)
                        Send(c, "OnLevelWasLoaded", scene.index);
        }

        internal static Scene SceneNamed(string name) => scenes.FirstOrDefault(s => s.name == name) ?? throw new ArgumentException("Scene '" + name + "' is not registered");

        internal static void Reset()
        {
            PlayerPrefs.Save();
            PlayerPrefs.values = null;
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            pendingStart.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            scenes.Clear();
            log.Clear();
            keys.Clear();
            pressed.Clear();
            activeScene = new Scene { name = "", index = -1 };
            pendingScene = null;
            Physics.contacts.Clear();
            Time.time = Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Random.InitState(0);
            RenderSettings.ambientLight = Color.gray;
        }
    }
}
