// Stand-in for the Unity engine's modules the scripts name: UI, events, navigation, scene management, web requests, and the analytics and ads services (both only write to the log).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<string> fields = new List<string>();
        public void AddField(string fieldName, string value) => fields.Add(WebUtility.UrlEncode(fieldName) + "=" + WebUtility.UrlEncode(value));
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields));
    }

    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public string error { get; private set; }
        public string text { get; private set; } = "";
        public bool isDone { get; private set; }
        public override bool keepWaiting => !isDone;

        public WWW(string url, WWWForm form) : this(url, form.data) { }

        public WWW(string url, byte[] postData)
        {
            var content = new ByteArrayContent(postData);
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
            try
            {
                HttpResponseMessage response = client.PostAsync(url, content).GetAwaiter().GetResult();
                text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode)
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            isDone = true;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal readonly List<(Object target, Action<Object> call)> persistent = new List<(Object, Action<Object>)>();
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var (target, call) in persistent.ToArray())
                if (target)
                    call(target);
            foreach (UnityAction call in listeners.ToArray())
                call();
        }

        internal UnityEvent CloneFor(Dictionary<Object, Object> map)
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType(), true);
            copy.persistent.AddRange(persistent.Select(p => (map.TryGetValue(p.target, out Object t) ? t : p.target, p.call)));
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene.name, buildIndex = Engine.activeScene.index };
        public static void LoadScene(string sceneName) => Engine.pendingScene = Engine.SceneNamed(sceneName);
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = Engine.scenes[sceneBuildIndex];
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics event " + customEventName + " {" + string.Join(", ", eventData.Select(p => p.Key + ": " + p.Value)) + "}");
        }
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Show(string placementId) => Debug.Log("Advertisement shown: " + placementId);
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }
}
