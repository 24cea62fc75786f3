/*
 * Character face icon in a slot. SetFace stores the member and the slot number and loads the
 * sprite from Resources under face/ plus the member id. Clicks and long presses are passed to
 * MemberManager, and MoveSlot animates the icon to another slot's position with iTween.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// キャラクターのアイコン
/// </summary>
public class FaceIcon : MonoBehaviour,IPointerClickHandler {

    public MemberInfo info;
    public int slotNumber;

    bool trigger;
    RectTransform fromRectTrans;

    void Awake () {

    }

    void Start () {

    }

    void Update () {

    }

    public void SetFace(MemberInfo info,int number){
      this.info=info;
      slotNumber=number;
      GetComponent<Image> ().sprite = Resources.Load ("face/"+info.id,typeof(Sprite)) as Sprite;
    }

    public void OnPointerClick(PointerEventData eventData){
        // A long press sets trigger, so the click that follows its release is swallowed once.
        if(trigger){
          trigger=false;
          return;
        }
        MemberManager.Instance.OnClickIcon(info,slotNumber);
    }



    public void OnLongPress(){
      trigger=true;
      MemberManager.Instance.OnLongPressIcon(info,slotNumber);
    }


    public void MoveSlot(RectTransform toRectTrans){
      fromRectTrans=GetComponent<RectTransform>();
      iTween.ValueTo(gameObject, iTween.Hash(
        "from", fromRectTrans.anchoredPosition,
        "to",   toRectTrans.anchoredPosition,
        "easeType", "linear",
        "time", 0.5f,
        "onupdatetarget", gameObject,
        "onupdate", "OnUpdate"
      ));
    }

    public void OnUpdate(Vector2 position){
      fromRectTrans.anchoredPosition=position;
    }


}
