// Stand-in for the Unity player loop. Engine is the host API (not Unity's): Reset, Step one frame, Run seconds.
// It sends Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy by name, runs coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        /// <summary>Runs every frame after the coroutines (tweens register here).</summary>
        public static event Action<float> frameUpdate;
        /// <summary>Runs on Reset, so each part can clear its own state.</summary>
        public static event Action reset;
        /// <summary>Exceptions thrown by messages, logged as Unity does and kept for the host.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) go.DestroyNow();
            objects.Clear(); invokes.Clear(); coroutines.Clear(); errors.Clear();
            AudioSource.played.Clear(); Debug.log.Clear(); Application.openedURLs.Clear(); Analytics.Analytics.events.Clear();
            Time.Reset();
            Physics.Reset();
            Input.Reset();
            // Random is reseeded with 0 on every reset, so each launch draws the same sequence;
            // Unity seeds it from a varying value at startup.
            Random.InitState(0);
            if (reset != null) reset();
        }

        internal static int building;

        /// <summary>Builds objects as a scene holds them: every field is set before any Awake or OnEnable runs.</summary>
        public static void Build(Action build)
        {
            int first = objects.Count;
            building++;
            try { build(); }
            finally { building--; }
            if (building > 0) return;
            foreach (GameObject go in objects.Skip(first).ToArray())
                foreach (Component c in go.components.ToArray())
                    if (go.activeInHierarchy && !c.awoken && !c.destroyed) Awaken(c);
        }

        public static void Step()
        {
            // Each frame advances time by exactly FrameTime, whatever the wall-clock time; Unity's
            // deltaTime is the real time the last frame took.
            float dt = FrameTime;
            Time.Advance(dt);
            MonoBehaviour[] behaviours = Live<MonoBehaviour>();
            foreach (MonoBehaviour b in behaviours)
                if (!b.started && b.isActiveAndEnabled) { b.started = true; Send(b, "Start"); }
            // Physics steps once per frame by FrameTime, and no FixedUpdate message is sent; Unity
            // sends FixedUpdate and steps physics at the fixed timestep, zero or more times per
            // frame.
            Physics.Step(dt);
            foreach (MonoBehaviour b in behaviours) if (b.started && b.isActiveAndEnabled) Send(b, "Update");
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.due > Time.time + 1e-5f || !invokes.Contains(i)) continue;
                if (i.repeat > 0f) i.due += i.repeat; else invokes.Remove(i);
                if (i.owner is Object o && !o) { invokes.Remove(i); continue; }
                Guard(i.action);
            }
            foreach (Coroutine co in coroutines.ToArray()) if (co.Ready(false)) co.Step();
            if (frameUpdate != null) frameUpdate(dt);
            foreach (ITickable t in Live<ITickable>()) if (((Component)t).gameObject.activeInHierarchy) t.Tick(dt);
            foreach (MonoBehaviour b in behaviours) if (b.started && b.isActiveAndEnabled) Send(b, "LateUpdate");
            // WaitForEndOfFrame resumes here, after LateUpdate in the same Step, since nothing is
            // rendered; Unity resumes it after the frame is rendered.
            foreach (Coroutine co in coroutines.ToArray()) if (co.Ready(true)) co.Step();
        }

        public static void Run(float seconds)
        {
            float end = Time.time + seconds - 1e-4f;
            while (Time.time < end) Step();
        }

        static T[] Live<T>()
        {
            var list = new List<T>();
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy) foreach (Component c in go.components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        internal static void After(float t, Action action)
        {
            invokes.Add(new Invocation { owner = action, due = Time.time + t, action = action });
        }
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            MethodInfo m = Find(owner.GetType(), method);
            invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + time, repeat = repeat, action = () => m.Invoke(owner, null) });
        }

        internal static void Awaken(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
                if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            }
            if (!(c is Behaviour b) || b.enabled) Send(c, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) if (!c.destroyed && go.activeInHierarchy) Awaken(c);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf && go.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if ((!(c is Behaviour b) || b.enabled) && c.awoken) Send(c, "OnDisable");
                if (c is MonoBehaviour m) m.StopAllCoroutines();
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = found;
        }

        /// <summary>Sends a message by name, as Unity does: a missing method is ignored, an exception is logged.</summary>
        public static void Send(Component c, string name, object arg = null)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null) return;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            Guard(() =>
            {
                object result = m.Invoke(c, args);
                // A message of any name whose method returns an IEnumerator is started as a
                // coroutine; Unity does not allow Awake, Update or LateUpdate to be coroutines.
                if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            });
        }

        /// <summary>Runs game code as Unity does: an exception is logged and kept, and the frame goes on.</summary>
        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                errors.Add(e);
                Debug.LogException(e);
            }
        }

        internal class Invocation
        {
            public object owner;
            public string method;
            public float due, repeat;
            public Action action;
        }
    }

    /// <summary>Components the engine advances every frame (audio, animation, particles).</summary>
    internal interface ITickable
    {
        void Tick(float dt);
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// Setting fixedDeltaTime is ignored, and it always reads FrameTime; in Unity the value
        /// sets the physics timestep.
        /// </summary>
        public static float fixedDeltaTime { get { return Engine.FrameTime; } set { } }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        public static int frameCount { get; private set; }
        static float levelLoadTime;
        internal static void LevelLoaded() { levelLoadTime = time; }
        internal static void Reset() { time = 0f; deltaTime = 0f; frameCount = 0; levelLoadTime = 0f; }
        internal static void Advance(float dt) { deltaTime = dt; time += dt; frameCount++; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingFor;
        float resumeTime;
        int resumeFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            methodName = routine.GetType().Name.Split('>')[0].TrimStart('<');
            stack.Push(routine);
            Engine.coroutines.Add(this);
        }

        internal void Stop()
        {
            done = true;
            Engine.coroutines.Remove(this);
            owner.coroutines.Remove(this);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (done) return false;
            if (!owner) { Stop(); return false; }
            if ((waitingFor is WaitForEndOfFrame) != endOfFrame) return false;
            if (waitingFor is Coroutine co) return co.done;
            if (waitingFor is AsyncOperation op) return op.isDone;
            if (waitingFor is WWW www) return www.isDone;
            return Time.frameCount >= resumeFrame && Time.time >= resumeTime - 1e-5f;
        }

        internal void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more = false;
                Engine.Guard(() => more = top.MoveNext());
                if (!more || done)
                {
                    if (done) return;
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { stack.Push(nested); continue; }
                waitingFor = current;
                resumeTime = current is WaitForSeconds w ? Time.time + w.seconds : 0f;
                resumeFrame = current is WaitForEndOfFrame ? Time.frameCount : Time.frameCount + 1;
                return;
            }
        }
    }
}
