// Stand-in for UnityEngine's components: Component, Behaviour, MonoBehaviour, Transform, RectTransform,
// Renderer, Animator and AudioSource (Unity is not on this machine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NoCopy] internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        internal override string GetName() { return go.name; }
        internal override void SetName(string value) { go.name = value; }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }

        /// <summary>Called when the component stops being active (deactivated, disabled or destroyed).</summary>
        internal virtual void OnStopped() { }
    }

    public class Behaviour : Component
    {
        bool enabledField = true;

        /// <summary>Toggling runs OnEnable/OnDisable of an awoken MonoBehaviour on an active object.</summary>
        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return enabledField && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NoCopy] internal bool awoken, live, started;
        [NoCopy] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Runs the routine to its first yield at once, then resumes it in Engine.Step.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            coroutines.Add(c);
            Engine.coroutines.Add(c);
            c.Advance();
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            var m = Engine.FindMethod(GetType(), methodName, false, null);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object result = m.Invoke(this, Engine.Args(m, null));
            return result is IEnumerator e ? StartCoroutine(e) : null;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray()) c.Stop();
        }
    }

    public class Transform : Component
    {
        [NoCopy] internal Transform parentT;
        [NoCopy] internal readonly List<Transform> kids = new List<Transform>();

        public Transform parent { get { return parentT; } set { SetParent(value); } }
        public int childCount { get { return kids.Count; } }
        public Transform GetChild(int index) { return kids[index]; }

        /// <summary>Children in sibling order (for the host).</summary>
        public IList<Transform> children { get { return kids.AsReadOnly(); } }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        /// <summary>Moves this object under parent as its last child; there are no world coordinates here,
        /// so worldPositionStays changes nothing. Runs Awake/OnEnable or OnDisable when the move
        /// activates or deactivates the subtree.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == null) parent = null;
            if (ReferenceEquals(parent, parentT)) return;
            for (Transform t = parent; !ReferenceEquals(t, null); t = t.parentT)
                if (ReferenceEquals(t, this)) throw new ArgumentException("A transform can't be its own ancestor.");
            GameObject g = gameObject;
            bool was = g.inScene && g.activeInHierarchy;
            Attach(parent);
            bool now = g.inScene && g.activeInHierarchy;
            if (!was && now) Engine.Activate(g, !Engine.Deferring);
            else if (was && !now) Engine.Deactivate(g);
        }

        /// <summary>Reparents with no lifecycle; the subtree joins the parent's side (scene or prefab).</summary>
        internal void Attach(Transform parent)
        {
            if (!ReferenceEquals(parentT, null)) parentT.kids.Remove(this);
            parentT = parent;
            if (!ReferenceEquals(parent, null))
            {
                parent.kids.Add(this);
                if (gameObject.inScene != parent.gameObject.inScene) Engine.SetInScene(gameObject, parent.gameObject.inScene);
            }
        }

        /// <summary>Child by name, inactive ones too; "a/b" walks down a path.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform k in t.kids) if (k.gameObject.name == part) { next = k; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Transform FindChild(string n) { return Find(n); }

        public void SetAsLastSibling()
        {
            if (ReferenceEquals(parentT, null)) return;
            parentT.kids.Remove(this);
            parentT.kids.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        Vector2 anchoredPositionField;
        public Vector2 anchoredPosition { get { return anchoredPositionField; } set { anchoredPositionField = value; } }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    /// <summary>No animation is played; the host tells which animation events a trigger's clip fires
    /// (AddClipEvents), and they are sent by name to the object's scripts one a frame.</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, List<string>> clipEvents = new Dictionary<string, List<string>>();
        [NoCopy] readonly Queue<string> pending = new Queue<string>();
        [NoCopy] long nextFrame;

        public string LastTrigger { get; private set; }

        public void AddClipEvents(string trigger, params string[] eventMethodNames)
        {
            if (!clipEvents.TryGetValue(trigger, out List<string> list)) clipEvents[trigger] = list = new List<string>();
            list.AddRange(eventMethodNames);
        }

        /// <summary>Starts the trigger's clip: its events fire from the next frame on. A disabled or
        /// inactive animator plays nothing.</summary>
        public void SetTrigger(string name)
        {
            LastTrigger = name;
            pending.Clear();
            if (!isActiveAndEnabled || !gameObject.inScene) return;
            if (clipEvents.TryGetValue(name, out List<string> events))
                foreach (string e in events) pending.Enqueue(e);
            nextFrame = Time.frameCount + 1;
        }

        internal void Tick()
        {
            if (pending.Count == 0 || Time.frameCount < nextFrame) return;
            nextFrame = Time.frameCount + 1;
            gameObject.SendMessage(pending.Dequeue());
        }

        internal override void OnStopped() { pending.Clear(); }
    }

    /// <summary>The sound device: nothing is heard; every clip played is recorded in Played.</summary>
    public class AudioSource : Behaviour
    {
        public static List<string> Played = new List<string>();

        public AudioClip clip;
        public bool loop;

        public void Play() { PlayOneShot(clip); }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null) return;
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            Played.Add(clip.name);
        }

        public void Stop() { }
    }
}
