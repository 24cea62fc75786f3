// Stand-in for UnityEngine.Events (UnityEvent, UnityAction) and UnityEngine.EventSystems (pointer
// handler interfaces) (Unity is not on this machine).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();

        /// <summary>A copy of this event with each listener passed through remap (used by Instantiate).</summary>
        internal UnityEventBase CloneWith(Func<Delegate, Delegate> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Delegate d in listeners) copy.listeners.Add(remap(d));
            return copy;
        }

        /// <summary>
        /// RemoveAllListeners clears every listener here; Unity's version removes only listeners
        /// added in code and keeps those set in the Inspector.
        /// </summary>
        public void RemoveAllListeners() { listeners.Clear(); }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }

        public void Invoke()
        {
            foreach (Delegate d in listeners.ToArray()) ((UnityAction)d)();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in listeners.ToArray()) ((UnityAction<T0>)d)(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        /// <summary>
        /// Unity's constructor takes an EventSystem; this one takes none and carries no pointer
        /// data.
        /// </summary>
        public PointerEventData() { }
    }

    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
