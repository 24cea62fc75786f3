// Stand-in for the iTween tweening library: value tweens (float or Vector2), linear, advanced by
// Engine.Step (iTween is not on this machine).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class iTween
{
    sealed class Tween
    {
        public GameObject owner, updateTarget, completeTarget;
        public bool updateTargetGiven, completeTargetGiven;
        public object from, to;
        public float time, delay;
        public double elapsed;
        public string onUpdate, onComplete;
    }

    static readonly List<Tween> tweens = new List<Tween>();

    /// <summary>Key/value pairs into a Hashtable.</summary>
    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0) throw new ArgumentException("iTween.Hash needs key/value pairs.");
        var table = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Tweens "from" to "to" (keys compared without case) over "time" seconds (default 1) after "delay", calling "onupdate"
    /// with the value and then "oncomplete", by SendMessage on their targets (default: target).</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        if (target == null) throw new ArgumentNullException(nameof(target));
        var a = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
        var t = new Tween
        {
            owner = target,
            from = Value(a["from"]),
            to = Value(a["to"]),
            time = a.ContainsKey("time") ? Convert.ToSingle(a["time"]) : 1f,
            delay = a.ContainsKey("delay") ? Convert.ToSingle(a["delay"]) : 0f,
            onUpdate = a["onupdate"] as string,
            onComplete = a["oncomplete"] as string,
            updateTarget = a["onupdatetarget"] as GameObject,
            completeTarget = a["oncompletetarget"] as GameObject,
        };
        if (t.from.GetType() != t.to.GetType()) throw new ArgumentException("iTween.ValueTo: from and to differ in type.");
        t.updateTargetGiven = !ReferenceEquals(t.updateTarget, null);
        t.completeTargetGiven = !ReferenceEquals(t.completeTarget, null);
        tweens.Add(t);
    }

    static object Value(object v)
    {
        if (v is Vector2) return v;
        if (v is float || v is double || v is int) return Convert.ToSingle(v);
        throw new ArgumentException("iTween.ValueTo takes float or Vector2 values, not " + (v == null ? "null" : v.GetType().Name));
    }

    /// <summary>Removes the tweens of that object.</summary>
    public static void Stop(GameObject target)
    {
        tweens.RemoveAll(t => ReferenceEquals(t.owner, target));
    }

    internal static void Clear() { tweens.Clear(); }

    /// <summary>One frame of every tween; a tween waits while its object is inactive and is dropped
    /// when its object or a given callback target is destroyed.</summary>
    internal static void Advance(float deltaTime)
    {
        foreach (Tween t in tweens.ToArray())
        {
            if (!tweens.Contains(t)) continue;
            if (t.owner == null || (t.updateTargetGiven && t.updateTarget == null) || (t.completeTargetGiven && t.completeTarget == null))
            {
                tweens.Remove(t);
                continue;
            }
            if (!t.owner.activeInHierarchy || !t.owner.inScene) continue;
            t.elapsed += deltaTime;
            if (t.elapsed < t.delay - 1e-6) continue;
            float p = t.time <= 0 ? 1f : (float)Math.Min(1.0, (t.elapsed - t.delay) / t.time);
            if (p > 1f - 1e-6f) p = 1f;
            if (t.onUpdate != null) (t.updateTarget ?? t.owner).SendMessage(t.onUpdate, Lerp(t.from, t.to, p), SendMessageOptions.DontRequireReceiver);
            if (p < 1f || !tweens.Remove(t)) continue;
            if (t.onComplete != null)
            {
                GameObject target = t.completeTarget ?? t.owner;
                if (target != null) target.SendMessage(t.onComplete, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    static object Lerp(object from, object to, float p)
    {
        if (from is Vector2 a)
        {
            var b = (Vector2)to;
            return new Vector2(a.x + (b.x - a.x) * p, a.y + (b.y - a.y) * p);
        }
        float f = (float)from, g = (float)to;
        return f + (g - f) * p;
    }
}
