/*
 * Shows one item in an inventory slot and forwards clicks and long presses to ItemManager with the
 * item and its slot number. It can also tween the icon to another slot's position.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class ItemIcon : MonoBehaviour , IPointerClickHandler {

    public ItemInfo info;
    public int slotNumber;

    /// <summary>
    /// Set by a long press so that the click ending the same press is swallowed.
    /// </summary>
    bool trigger = false; // longPressの時用

    RectTransform fromRectTrans;

    void Awake() {
    }


    // Use this for initialization
    void Start () {
    
    }
    
    // Update is called once per frame
    void Update () {
    }

    public void SetInfo(ItemInfo arg) {
        this.info = arg;
        // The GameObject is renamed to the item id.
        this.transform.name = arg.id;
    }

    public void SetFace(ItemInfo info , int number ) {
        Debug.Log("SetFace" +info.name);
        this.info = info;
        this.slotNumber = number;
        // The sprite is loaded from "item/icon/" plus the item's resource field; a missing asset
        // leaves the sprite null.
        this.GetComponent<Image>().sprite = Resources.Load("item/icon/"+info.resource,typeof(Sprite)) as Sprite;
    }

    public void OnPointerClick(PointerEventData eventData) {

        Debug.Log("ItemIcon Click  ID >>> " + info.id);

        // The flag is consumed here, so only the first click after a long press is ignored.
        if (trigger) {
            trigger = false;
            return;
        }
            
        SingletonMonoBehaviour<ItemManager>.Instance.OnClickIcon(info , slotNumber);
    }

    public void OnLongPress() {
        trigger = true;
      SingletonMonoBehaviour<ItemManager>.Instance.OnLongPressIcon(info , slotNumber);
    }

    public void MoveSlot(RectTransform toRectTrans) {
        fromRectTrans = this.GetComponent<RectTransform>();

        // Moves linearly from the current to the target anchored position over 0.5 s; iTween calls
        // OnUpdate by name with each interpolated Vector2.
        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", fromRectTrans.anchoredPosition,
            "to", toRectTrans.anchoredPosition,
            "easeType", "linear",
            "time", 0.5f,
            "onupdatetarget", this.gameObject,
            "onupdate", "OnUpdate"
        ));

    }

    public void OnUpdate(Vector2 position) {
        // Uses the RectTransform cached by MoveSlot, so this only works after MoveSlot has run.
        fromRectTrans.anchoredPosition = position;
    }
}
