// Stand-in for Unity's player loop: scene loading, frames, script lifecycle, coroutines, Time and
// Application (Unity is not on this machine). Engine is the host's side of it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The host's scene builder, called by LoadScene with the scene name.</summary>
        public static Action<string> SceneBuilder;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool loading;
        internal static int hold;
        internal static string pendingLoad;
        internal static double clock;
        internal static long frame;

        /// <summary>Awake is put off while a scene loads or a copy is being made.</summary>
        internal static bool Deferring { get { return loading || hold > 0; } }

        /// <summary>Root objects of the scene (DontDestroyOnLoad ones included), in creation order.</summary>
        public static IList<GameObject> SceneRoots
        {
            get
            {
                var roots = new List<GameObject>();
                foreach (GameObject go in objects)
                    if (!go.destroyed && go.inScene && ReferenceEquals(go.transform.parentT, null)) roots.Add(go);
                return roots;
            }
        }

        /// <summary>Destroys the scene but DontDestroyOnLoad roots, builds the named scene through
        /// SceneBuilder, then runs Awake and OnEnable of every active object's scripts.</summary>
        public static void LoadScene(string name)
        {
            pendingLoad = null;
            foreach (GameObject root in SceneRoots)
                if (!root.keep) Destroy(root);
            Application.loadedLevelName = name;
            loading = true;
            try { if (SceneBuilder != null) SceneBuilder(name); }
            finally { loading = false; }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.inScene || !go.activeInHierarchy) continue;
                foreach (Component c in go.comps.ToArray())
                    if (c is MonoBehaviour mb) Wake(mb, true);
            }
        }

        /// <summary>One frame: Start, Update, animation events, coroutines, tweens, then a pending LoadLevel.</summary>
        public static void Step(float deltaTime = 0.05f)
        {
            frame++;
            clock += deltaTime;
            Time.deltaTime = deltaTime;
            Time.frameCount = (int)frame;
            Time.time = (float)clock;
            Time.realtimeSinceStartup = (float)clock;

            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (mb.started || !mb.live) continue;
                mb.started = true;
                if (Call(mb, "Start") is IEnumerator routine && mb.live) mb.StartCoroutine(routine);
            }
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (mb.started && mb.live) Call(mb, "Update");

            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.inScene) continue;
                foreach (Component c in go.comps.ToArray())
                    if (c is Animator a && !a.destroyed) a.Tick();
            }

            coroutines.RemoveAll(c => c.done);
            foreach (Coroutine c in coroutines.ToArray())
                if (c.Due) c.Advance();
            coroutines.RemoveAll(c => c.done);

            iTween.Advance(deltaTime);

            if (pendingLoad != null) LoadScene(pendingLoad);
        }

        /// <summary>Steps until that much game time has passed.</summary>
        public static void Run(float seconds, float deltaTime = 0.05f)
        {
            double end = clock + seconds;
            while (clock < end - 1e-6) Step(deltaTime);
        }

        /// <summary>Destroys everything (no script messages), resets the clock, tweens, pending load and
        /// AudioSource.Played. For tests.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.comps) c.destroyed = true;
            }
            foreach (Coroutine c in coroutines) c.done = true;
            objects.Clear();
            coroutines.Clear();
            iTween.Clear();
            pendingLoad = null;
            loading = false;
            hold = 0;
            clock = 0;
            frame = 0;
            Time.deltaTime = Time.time = Time.realtimeSinceStartup = 0;
            Time.frameCount = 0;
            AudioSource.Played.Clear();
            Application.loadedLevelName = "";
        }

        /// <summary>Takes the tree out of the scene: no lifecycle, not found by Find / FindObjectOfType /
        /// FindGameObjectsWithTag, not destroyed by LoadScene. Instantiate gives scene copies of it.</summary>
        public static void MakePrefab(GameObject root)
        {
            if (root.inScene && root.activeInHierarchy) Deactivate(root);
            root.transform.Attach(null);
            SetInScene(root, false);
        }

        internal static void SetInScene(GameObject go, bool inScene)
        {
            go.inScene = inScene;
            foreach (Transform k in go.transform.kids) SetInScene(k.gameObject, inScene);
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.inScene) continue;
                foreach (Component c in go.comps)
                    if (c is MonoBehaviour mb && mb.live) list.Add(mb);
            }
            return list;
        }

        // ---- lifecycle ----

        /// <summary>Awake (once, when allowed) then OnEnable of a behaviour on an active scene object.</summary>
        internal static void Wake(MonoBehaviour mb, bool allowAwake)
        {
            if (mb.destroyed) return;
            if (!mb.awoken)
            {
                if (!allowAwake) return;
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (!mb.destroyed && mb.enabled && !mb.live && mb.go.inScene && mb.go.activeInHierarchy)
            {
                mb.live = true;
                Call(mb, "OnEnable");
            }
        }

        /// <summary>The object became active in the scene: wake its scripts and its active children's.</summary>
        internal static void Activate(GameObject go, bool allowAwake)
        {
            if (go.destroyed || !go.inScene || !go.activeInHierarchy) return;
            foreach (Component c in go.comps.ToArray())
                if (c is MonoBehaviour mb) Wake(mb, allowAwake);
            foreach (Transform k in go.transform.kids.ToArray())
                if (k.gameObject.activeSelf) Activate(k.gameObject, allowAwake);
        }

        /// <summary>The object became inactive: OnDisable, coroutines stop, for it and its children.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.comps.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
                    mb.StopAllCoroutines();
                }
                c.OnStopped();
            }
            foreach (Transform k in go.transform.kids.ToArray()) Deactivate(k.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.enabled) b.OnStopped();
            if (!(b is MonoBehaviour mb) || !mb.awoken || mb.destroyed) return;
            if (mb.enabled && !mb.live && mb.go.inScene && mb.go.activeInHierarchy) { mb.live = true; Call(mb, "OnEnable"); }
            else if (!mb.enabled && mb.live) { mb.live = false; Call(mb, "OnDisable"); }
        }

        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                DestroyTree(go);
                go.transform.Attach(null);
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (obj is Component c)
            {
                DestroyComponent(c);
                c.go.comps.Remove(c);
                return;
            }
            obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.comps.ToArray()) DestroyComponent(c);
            go.destroyed = true;
            objects.Remove(go);
            foreach (Transform k in go.transform.kids.ToArray()) DestroyTree(k.gameObject);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
                if (mb.awoken) Call(mb, "OnDestroy");
                mb.StopAllCoroutines();
            }
            c.OnStopped();
            c.destroyed = true;
        }

        // ---- messages ----

        const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls a parameterless message method (private too; the most-derived declaration wins).
        /// Exceptions are logged, as Unity does.</summary>
        internal static object Call(MonoBehaviour mb, string name)
        {
            var key = (mb.GetType(), name);
            if (!messageCache.TryGetValue(key, out MethodInfo m))
                messageCache[key] = m = FindMethod(mb.GetType(), name, false, null);
            if (m == null) return null;
            return Invoke(m, mb, Args(m, null));
        }

        /// <summary>Walks from the most-derived type up; the first type declaring the name decides.
        /// Prefers a one-parameter method when an argument is given, a parameterless one otherwise.</summary>
        internal static MethodInfo FindMethod(Type type, string name, bool hasArg, object arg)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                MethodInfo zero = null, one = null;
                foreach (MethodInfo m in t.GetMethods(Methods))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) zero = zero ?? m;
                    else if (ps.Length == 1 && (hasArg ? (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)) : ps[0].IsOptional))
                        one = one ?? m;
                }
                MethodInfo pick = hasArg ? one ?? zero : zero ?? one;
                if (pick != null) return pick;
            }
            return null;
        }

        /// <summary>The argument list for a message method: none, the value, or the parameter's default.</summary>
        internal static object[] Args(MethodInfo m, object arg)
        {
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 0) return null;
            return new[] { arg == null && ps[0].IsOptional ? ps[0].DefaultValue : arg };
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        /// <summary>SendMessage: every MonoBehaviour on an active scene object that has the method gets it.</summary>
        internal static void Send(GameObject go, string name, bool hasArg, object arg, SendMessageOptions options)
        {
            if (go.destroyed || !go.inScene || !go.activeInHierarchy) return;
            bool found = false;
            foreach (Component c in go.comps.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                MethodInfo m = FindMethod(mb.GetType(), name, hasArg, arg);
                if (m == null) continue;
                found = true;
                Invoke(m, mb, Args(m, hasArg ? arg : null));
            }
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running coroutine: yield null waits a frame, WaitForSeconds until Time.time reaches
    /// its end.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        long readyFrame;
        double readyTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Due
        {
            get
            {
                return !done && Engine.frame >= readyFrame && Engine.clock + 1e-6 >= readyTime;
            }
        }

        internal void Advance()
        {
            readyTime = 0;
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); Stop(); return; }
            if (!more) { Stop(); return; }
            readyFrame = Engine.frame + 1;
            if (routine.Current is WaitForSeconds w) readyTime = Engine.clock + w.seconds;
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Application
    {
        static string dataPath;

        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>Takes effect at the end of the current (or next) Engine.Step.</summary>
        public static void LoadLevel(string name) { Engine.pendingLoad = name; }

        /// <summary>Settable by the host; default a per-user folder.</summary>
        public static string persistentDataPath
        {
            get { return dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ChatAdventure"); }
            set { dataPath = value; }
        }
    }

    /// <summary>The console: every message goes to standard error.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
    }
}
