// Stand-in for UnityEngine's object model: Object, destruction and Instantiate (Unity is not on this machine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>Engine bookkeeping that Instantiate must not copy into the clone.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class NoCopyAttribute : Attribute { }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        [NoCopy] string objectName;
        [NoCopy] internal bool destroyed;

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() { return objectName; }
        internal virtual void SetName(string value) { objectName = value; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (ReferenceEquals(go, null) && target is Component c) go = c.gameObject;
            if (go == null) return;
            Transform t = go.transform;
            while (!ReferenceEquals(t.parentT, null)) t = t.parentT;
            t.gameObject.keep = true;
        }

        /// <summary>First component of that type on an active scene object (creation order).</summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.destroyed || !go.inScene || !go.activeInHierarchy) continue;
                foreach (Component c in go.comps)
                    if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public static Object Instantiate(Object original) { return Cloner.Clone(original); }

        internal Object ShallowCopy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.destroyed = false;
            return copy;
        }
    }

    /// <summary>Copies a GameObject tree, re-pointing references into the tree to the copy.</summary>
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static Object Clone(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject;
            if (ReferenceEquals(srcRoot, null) && original is Component comp) srcRoot = comp.gameObject;
            if (ReferenceEquals(srcRoot, null)) return original.ShallowCopy();

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy;
            Engine.hold++;
            try
            {
                copy = CopyTree(srcRoot, map, pairs);
                copy.name = srcRoot.name + "(Clone)";
                foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
            }
            finally { Engine.hold--; }

            if (!Engine.Deferring && copy.activeInHierarchy) Engine.Activate(copy, true);
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var dst = new GameObject(src.name);
            dst.tag = src.tag;
            dst.activeSelfField = src.activeSelfField;
            map[src] = dst;
            foreach (Component c in src.comps)
            {
                if (c.destroyed) continue;
                Component d = c is Transform ? dst.transform : dst.AddComponentRaw(c.GetType());
                map[c] = d;
                pairs.Add(new KeyValuePair<Component, Component>(c, d));
            }
            foreach (Transform child in src.transform.kids)
            {
                GameObject childCopy = CopyTree(child.gameObject, map, pairs);
                childCopy.transform.Attach(dst.transform);
            }
            return dst;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    // Every instance field is copied, private and non-serialized ones too; Unity's
                    // clone copies only serialized fields and leaves the rest at their defaults.
                    if (f.IsDefined(typeof(NoCopyAttribute), false)) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Object o) return map.TryGetValue(o, out object c) ? c : o;
            // Listeners are carried into the copy and re-pointed; in Unity, listeners added with
            // AddListener are not serialized, so a clone starts without them.
            if (value is UnityEventBase e) return e.CloneWith(d => RemapDelegate(d, map));
            if (value is Delegate del) return RemapDelegate(del, map);
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            Type type = value.GetType();
            bool creatable = type.GetConstructor(Type.EmptyTypes) != null;
            if (value is IList list && creatable)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            if (value is IDictionary dict && creatable)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry entry in dict) copy[Remap(entry.Key, map)] = Remap(entry.Value, map);
                return copy;
            }
            // Other reference objects stay shared with the original, where Unity gives the clone
            // its own copy of a serializable class.
            return value;
        }

        static Delegate RemapDelegate(Delegate d, Dictionary<object, object> map)
        {
            if (d == null) return null;
            Delegate[] parts = d.GetInvocationList();
            if (parts.Length > 1)
            {
                Delegate result = null;
                foreach (Delegate part in parts) result = Delegate.Combine(result, RemapDelegate(part, map));
                return result;
            }
            if (d.Target is Object target && map.TryGetValue(target, out object counterpart))
                return Delegate.CreateDelegate(d.GetType(), counterpart, d.Method);
            return d;
        }
    }
}
