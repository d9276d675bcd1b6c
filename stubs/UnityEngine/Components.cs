// Stand-in for UnityEngine's audio, animator, particles, renderers, materials, lights and assets.
// Audio and particles play for their length as the frame loop advances; the Animator plays states the host
// describes and sends their animation events to the object's scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour, ITickable
    {
        /// <summary>Every clip any source started, in order, kept for the host.</summary>
        public static readonly List<AudioClip> played = new List<AudioClip>();
        public AudioClip clip;
        public bool loop, mute, playOnAwake = true, bypassEffects, bypassListenerEffects, bypassReverbZones;
        public float volume = 1f, pitch = 1f, time;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            time = 0f;
            isPlaying = clip != null;
            if (clip != null) played.Add(clip);
        }
        public void Stop() { isPlaying = false; time = 0f; }
        public void Pause() { isPlaying = false; }
        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() { isPlaying = false; }
        void ITickable.Tick(float dt)
        {
            if (!isPlaying || !enabled) return;
            time += dt * Math.Abs(pitch);
            if (time < clip.length) return;
            if (loop && clip.length > 0f) time %= clip.length;
            else Stop();
        }
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
    }

    public class Animator : Behaviour, ITickable
    {
        class State { public float length; public bool loop; public List<KeyValuePair<float, string>> events; }
        readonly Dictionary<string, State> states = new Dictionary<string, State>();
        public float speed = 1f;
        string current;
        float time;

        /// <summary>Host: describes a state as the controller asset would (length, looping, events by method name).</summary>
        public void AddState(string name, float length, bool loop = false, params KeyValuePair<float, string>[] events)
        {
            states[name] = new State { length = length, loop = loop, events = new List<KeyValuePair<float, string>>(events) };
        }

        public string currentState { get { return current; } }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (!states.ContainsKey(stateName)) { Debug.LogWarning("Animator: state could not be found: " + stateName); return; }
            current = stateName;
            time = normalizedTime * states[stateName].length;
            // When normalizedTime is 0, events keyed at time 0 are sent from inside this Play
            // call, unlike Unity, where the new state and its events start only at the next
            // Animator update.
            if (normalizedTime == 0f) Fire(-1f, 0f);
        }

        /// <summary>Advances the current state by deltaTime (Play takes effect at once here).</summary>
        public void Update(float deltaTime) { ((ITickable)this).Tick(deltaTime); }

        /// <summary>
        /// For a looping state the tick wraps time, so normalizedTime here stays below 1, unlike
        /// Unity, whose normalizedTime keeps counting completed loops in its integer part.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            State s = current == null ? null : states[current];
            return new AnimatorStateInfo
            {
                name = current,
                length = s == null ? 0f : s.length,
                normalizedTime = s == null || s.length == 0f ? 0f : time / s.length
            };
        }

        void Fire(float from, float to)
        {
            string state = current;
            foreach (var e in states[state].events.ToArray())
                if (e.Key > from && e.Key <= to && current == state) gameObject.SendMessage(e.Value);
        }

        void ITickable.Tick(float dt)
        {
            if (current == null || !enabled) return;
            State s = states[current];
            float before = time;
            time += dt * speed;
            if (s.loop && s.length > 0f && time >= s.length)
            {
                Fire(before, s.length);
                time %= s.length;
                Fire(-1f, time);
            }
            else if (before < s.length || s.length == 0f) Fire(before, Math.Min(time, s.length));
        }
    }

    public class ParticleSystem : Component, ITickable
    {
        public bool loop = true, playOnAwake = true;
        public float duration = 5f;
        public Color startColor = Color.white;
        public bool isPlaying { get; private set; }
        float time;

        public void Play() { isPlaying = true; time = 0f; }
        public void Stop() { isPlaying = false; }
        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() { isPlaying = false; }
        void ITickable.Tick(float dt)
        {
            if (!isPlaying) return;
            time += dt;
            if (!loop && time >= duration) isPlaying = false;
        }
    }

    public class Texture : Object { }

    public class Sprite : Object
    {
        public static Sprite Create(string name) { return new Sprite { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Texture mainTexture;
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            foreach (var p in source.colors) colors[p.Key] = p.Value;
            foreach (var p in source.offsets) offsets[p.Key] = p.Value;
            mainTexture = source.mainTexture;
        }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Color GetColor(string property) { return colors.TryGetValue(property, out Color c) ? c : Color.white; }
        public void SetColor(string property, Color c) { colors[property] = c; }
        public Vector2 GetTextureOffset(string property) { return offsets.TryGetValue(property, out Vector2 v) ? v : Vector2.zero; }
        public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
    }

    public class Renderer : Component
    {
        bool enabledValue = true;
        Material[] shared = { new Material() };
        bool instanced;
        public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
        public int sortingOrder;
        public Material sharedMaterial { get { return shared[0]; } set { shared = new[] { value }; instanced = false; } }
        public Material material
        {
            get
            {
                if (!instanced) { shared = Array.ConvertAll(shared, m => m == null ? null : new Material(m)); instanced = true; }
                return shared[0];
            }
            set { shared = new[] { value }; instanced = true; }
        }
        public Material[] materials { get { Material first = material; return shared; } set { shared = value; instanced = true; } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public enum LightType { Directional, Point, Spot }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
        public LightType type = LightType.Point;
    }

    public static class RenderSettings
    {
        public static Color ambientLight = Color.black;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }
}
