// Stand-in for the Unity engine's rendering, sound, particle and animation components, kept as state only (plays are logged).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material[] materials = new Material[0];

        /// <summary>
        /// Returns the stored material itself; Unity's material getter gives the renderer its own
        /// copy of the shared material.
        /// </summary>
        public Material material
        {
            get
            {
                if (materials.Length == 0)
                    materials = new[] { new Material { name = name } };
                return materials[0];
            }
            set
            {
                if (materials.Length == 0)
                    materials = new Material[1];
                materials[0] = value;
            }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class Light : Behaviour { }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.Live().Where(g => g.CompareTag("MainCamera")).SelectMany(g => g.Components<Camera>()).FirstOrDefault(c => c.enabled);
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        public void Play() => Sound(clip, volume);
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => Sound(clip, volumeScale);

        void Sound(AudioClip sound, float level)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            Debug.LogFormat("Audio {0}: {1} at {2}", name, sound ? sound.name : "no clip", level);
        }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool playOnAwake = true;
        float playedAt;
        bool playing;

        public bool isPlaying => playing && Time.time < playedAt + duration;

        void OnEnable()
        {
            if (playOnAwake)
                Play(false);
        }

        public void Play(bool withChildren = true)
        {
            playing = true;
            playedAt = Time.time;
            if (withChildren)
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>().Where(p => p != this))
                    child.Play(false);
        }

        public bool IsAlive(bool withChildren = true) => withChildren ? GetComponentsInChildren<ParticleSystem>().Any(p => p.isPlaying) : isPlaying;
    }

    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }
    }

    public class Animator : Behaviour
    {
        [System.NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        int state;
        public Vector3 lookAtPosition;
        public float lookAtWeight;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in name)
                    hash = (hash ^ c) * 16777619;
                return hash;
            }
        }

        /// <summary>
        /// layerIndex is ignored here; Unity reports the state of the given layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { fullPathHash = state };
        public void Play(string stateName) => state = StringToHash(stateName);
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
        /// <summary>
        /// Triggers are ignored in this stub, while Unity's Animator sets the trigger parameter.
        /// </summary>
        public void SetTrigger(string name) { }
        public void SetLookAtPosition(Vector3 lookAtPosition) => this.lookAtPosition = lookAtPosition;
        public void SetLookAtWeight(float weight) => lookAtWeight = weight;
    }

    public enum WrapMode { Default = 0, Once = 1 }

    public class AnimationState
    {
        public WrapMode wrapMode;
    }

    public class Animation : Behaviour
    {
        public string clip = "Take 001";
        [System.NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                // Unknown names create a new state here; Unity returns null.
                if (!states.ContainsKey(name))
                    states[name] = new AnimationState();
                return states[name];
            }
        }

        public bool Play() => Play(clip);

        public bool Play(string animation)
        {
            Debug.LogFormat("Animation {0}: {1} ({2})", name, animation, this[animation].wrapMode);
            // Always true here; Unity returns false when the clip cannot be played.
            return true;
        }
    }
}
