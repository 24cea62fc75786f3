// Stand-in for the game's third-party plugin scripts: Fade, UGuiLongPress and Particle Playground's
// brush detail enum (the plugins are not on this machine).
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>Screen fader; the scripts only hold a reference to it.</summary>
public class Fade : MonoBehaviour { }

/// <summary>Fires onLongPress once when a press is held past intervalAction seconds.</summary>
public class UGuiLongPress : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public UnityEvent onLongPress = new UnityEvent();
    public float intervalAction = 1f;
    protected bool pressed;
    protected float nextTime;
    protected bool triggerLock;

    public virtual void Update()
    {
        if (pressed && nextTime < Time.realtimeSinceStartup && !triggerLock)
        {
            onLongPress.Invoke();
            triggerLock = true;
        }
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        pressed = true;
        nextTime = Time.realtimeSinceStartup + intervalAction;
        triggerLock = false;
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        pressed = false;
    }
}

namespace ParticlePlayground
{
    public enum BRUSHDETAILC { PERFECT, HIGH, MEDIUM, LOW }
}
