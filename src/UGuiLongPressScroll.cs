/*
 * Long press that fires once per press. It doesn't fire at all if OnValueChangedScroll is called
 * between pointer down and the press delay, so scrolling cancels it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGuiLongPressScroll:UGuiLongPress
{
    [SerializeField]
    private bool changed;

    override public void Update()
    {
        if (pressed && (nextTime < Time.realtimeSinceStartup) && !triggerLock && !changed)
        {
            onLongPress.Invoke();
            triggerLock = true;
        }
    }

    //スクロール中OnPointerUpが動かないので対応
    override public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData){
        base.OnPointerDown(eventData);
        changed=false;
    }

    public void OnValueChangedScroll(){
        changed=true;
    }
}
