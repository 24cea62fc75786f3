// Stand-in for the TouchScript input library: gestures whose events the host raises (TouchScript is
// not on this machine).
using System;
using UnityEngine;

namespace TouchScript
{
    /// <summary>The library's root namespace, which the scripts import.</summary>
    internal static class TouchScriptNamespace { }
}

namespace TouchScript.Gestures
{
    /// <summary>A gesture only fires on an active, enabled component.</summary>
    public abstract class Gesture : MonoBehaviour
    {
        protected void Raise(EventHandler<EventArgs> handler)
        {
            if (handler != null && isActiveAndEnabled) handler(this, EventArgs.Empty);
        }
    }

    public class TapGesture : Gesture
    {
        public event EventHandler<EventArgs> Tapped;
        public void Tap() { Raise(Tapped); }
    }

    public class FlickGesture : Gesture
    {
        public event EventHandler<EventArgs> Flicked;
        public Vector2 ScreenFlickVector { get; private set; }

        public void Flick(Vector2 screenVector)
        {
            ScreenFlickVector = screenVector;
            Raise(Flicked);
        }
    }

    public class PanGesture : Gesture
    {
        public event EventHandler<EventArgs> Panned;
        public Vector3 LocalDeltaPosition { get; private set; }

        public void Pan(Vector3 localDelta)
        {
            LocalDeltaPosition = localDelta;
            Raise(Panned);
        }
    }

    public class ReleaseGesture : Gesture
    {
        public event EventHandler<EventArgs> Released;
        public void Release() { Raise(Released); }
    }
}
