// Stand-in for UnityEngine.GameObject (Unity is not on this machine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        readonly Transform rect;
        internal bool activeSelfField = true;
        internal bool inScene = true;   // false for prefabs (Engine.MakePrefab)
        internal bool keep;             // DontDestroyOnLoad
        string tagField = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, where Unity gives a new GameObject a plain
            // Transform.
            rect = new RectTransform();
            rect.go = this;
            comps.Add(rect);
            Engine.objects.Add(this);
        }

        public Transform transform { get { return rect; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when the tag is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get { return tagField; } set { tagField = value; } }
        public bool activeSelf { get { return activeSelfField; } }

        /// <summary>Active itself and all its parents.</summary>
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = rect; !ReferenceEquals(t, null); t = t.parentT)
                    if (!t.gameObject.activeSelfField) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool was = inScene && activeInHierarchy;
            activeSelfField = value;
            bool now = inScene && activeInHierarchy;
            if (!was && now) Engine.Activate(this, !Engine.Deferring);
            else if (was && !now) Engine.Deactivate(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in comps) if (!c.destroyed && c is T t) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in comps) if (!c.destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        /// <summary>This object and its descendants, depth first in sibling order.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            foreach (Component c in go.comps) if (!c.destroyed && c is T t) list.Add(t);
            foreach (Transform child in go.rect.kids)
                if (includeInactive || child.gameObject.activeSelfField) Collect(child.gameObject, includeInactive, list);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>Adds the component (and the ones its RequireComponent attributes ask for);
        /// Awake/OnEnable run at once when the object is active in the scene and no scene is loading.</summary>
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return rect;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            Component c = AddComponentRaw(type);
            if (c is MonoBehaviour mb && !Engine.Deferring && inScene && activeInHierarchy) Engine.Wake(mb, true);
            return c;
        }

        internal Component AddComponentRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            return c;
        }

        public void SendMessage(string methodName)
        {
            Engine.Send(this, methodName, false, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Engine.Send(this, methodName, false, null, options);
        }

        public void SendMessage(string methodName, object value)
        {
            Engine.Send(this, methodName, true, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Engine.Send(this, methodName, true, value, options);
        }

        /// <summary>First active scene object with that name (or "a/b" path), in creation order.</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.destroyed || !go.inScene || !go.activeInHierarchy) continue;
                Transform t = go.rect;
                int i = path.Length - 1;
                while (i >= 0 && !ReferenceEquals(t, null) && t.gameObject.name == path[i]) { t = t.parentT; i--; }
                if (i < 0 && (!name.StartsWith("/") || ReferenceEquals(t, null))) return go;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An unknown tag gives an empty array here, where Unity throws for a tag that is not
            // defined.
            var list = new List<GameObject>();
            foreach (GameObject go in Engine.objects.ToArray())
                if (!go.destroyed && go.inScene && go.activeInHierarchy && go.tagField == tag) list.Add(go);
            return list.ToArray();
        }
    }
}
