/*
 * Click state that picks up an item. On top of NormalAction's settings it reads the item id, an
 * optional extra object to hide and an optional flag key. A click hides the point and that object,
 * plays the sound, runs the callback, gives the item under this state's key, starts the chat and
 * sets the flag.
 */
using UnityEngine;
using System.Collections;

public class GetItemAction : NormalAction {

    protected string getFlgKey;
    MobObjectSimple mobmc;
    string itemID;

    public GetItemAction(Hashtable parameters):base(parameters) {
        itemID=(string)parameters["itemID"];
        mobmc=(MobObjectSimple)parameters["mobmc"];
        getFlgKey=(string)parameters["getFlgKey"];
    }
    public override void OnClick(){
        Debug.Log("GetItemAction::OnClick()");
        if(PlaceManager.Instance.areaLockFlg) return;
        // A full inventory refuses the item before the point is hidden, so it can be taken later.
        if(ItemManager.Instance.IsFull){ ItemManager.Instance.SetItemById(itemID,key); return; }

        target.VisibleOff();
        if(mobmc != null)mobmc.VisibleOff();
        if(sound!=null)SoundManager.Instance.PlaySe(sound,-1);
        if(clickFunc != null)clickFunc();
        Debug.Log("itemID >>"+itemID);
        ItemManager.Instance.SetItemById(itemID,key);
        if(chatState != null){
            Debug.Log("GetItemAction::StartCaht()");
            ChatManager.Instance.StartChat(chatState);
        }

        if(getFlgKey != null){
            FlagManager.Instance.SetSmallFlag(getFlgKey,true);
        }
    }
    public override bool OnItemUse(SimpleInfo info){
        OnClick();
        // Using an item here acts as a plain click and reports false.
        return false;
    }
}
