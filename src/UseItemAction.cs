/*
 * Click state that accepts listed items and keeps NormalAction's click behaviour. It adds a use
 * sound, callback, chat, flag key and the list of accepted item ids. An accepted item hides the
 * point and goes to ItemManager.UseItem under this state's key; then the sound, callback, flag and
 * chat follow, and the method returns true. Any other item gets NormalAction's item text or
 * fallback message and returns false.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class UseItemAction: NormalAction
{
	protected string useFlgKey;
   protected string messageUse;
   protected string soundUse;
   protected Action funcUse;
   protected ChatState chatStateUse;

   protected List<string> idUseList;

	public UseItemAction(Hashtable parameters):base(parameters) {
        soundUse=(string)parameters["soundUse"];
        funcUse=(Action)parameters["funcUse"];
        chatStateUse=(ChatState)parameters["chatStateUse"];

        idUseList=(List<string>)parameters["idUseList"];
		  useFlgKey=(string)parameters["useFlgKey"];
    }

    public override bool OnItemUse(SimpleInfo info){
        Debug.Log("OnItemUse");
        if(checkID(info.id)){
            target.VisibleOff();
            ItemManager.Instance.UseItem(info,key);
            if(soundUse!=null)SoundManager.Instance.PlaySe(soundUse,-1);
            if(funcUse != null)funcUse();

				if(useFlgKey != null){
					FlagManager.Instance.SetSmallFlag(useFlgKey,true);
				}

            if(chatStateUse != null)ChatManager.Instance.StartChat(chatStateUse);
        }else{
            bool result=MessageManager.Instance.AsobiText(info.id,key);
            if(!result){
                MessageManager.Instance.ShowMessage("ここで使うものではないようだ");
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Exact, case-sensitive match; idUseList must be set, or the loop throws.
    /// </summary>
    bool checkID(string id){
        foreach (var data in idUseList){
            if(id==data)return true;
        }
        return false;
    }

}
