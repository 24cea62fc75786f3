/*
 * Base click state. Its constructor reads the target, owner object, sound, callback, flag key and
 * chat from a Hashtable; the target is required because its name forms the key. Every click plays
 * the sound, runs the callback and shows the message for its key, but the flag is set and the chat
 * started only on the first click. ModKey appends the state's index, so X_Click becomes X_Click_0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// 調べるまたはテキストを表示する＋アクションを処理
/// </summary>
public class NormalAction : IClickState
{
    protected string key;
    protected ClickPoint target;
    protected Dictionary<string,string> asobi;
    protected string sound;
    protected Action clickFunc;
    protected string clickFlgKey;
    protected ChatState chatState;

	public NormalAction(Hashtable parameters){
    target=(ClickPoint)parameters["target"];
    var obj=parameters["obj"];
    key=Utils.CreateFlagKey(obj, target.name + "_Click");
    Debug.Log("NormalAction Key .>>> "+key);
    sound=(string)parameters["sound"];
    clickFunc=(Action)parameters["clickFunc"];
    clickFlgKey=(string)parameters["clickFlgKey"];
    chatState=(ChatState)parameters["chatState"];
  }

    public virtual void OnClick(){
      Debug.Log("NormalAction::OnClick()");
        if(PlaceManager.Instance.areaLockFlg) return;
        if(sound!=null)SoundManager.Instance.PlaySe(sound,-1);
        if(clickFunc != null)clickFunc();

        if(!PlaceManager.Instance.areaLockFlg){
            MessageManager.Instance.ShowMessageWithKey(key,false);
        }

        // The key flag is set only at the end, so the steps below run once per key.
        if(FlagManager.Instance.GetSmallFlag(key))return;

        if(clickFlgKey != null){
            FlagManager.Instance.SetSmallFlag(clickFlgKey,true);
        }

        if(chatState != null){
            ChatManager.Instance.StartChat(chatState);
        }
        FlagManager.Instance.SetSmallFlag(key,true);
    }
    public virtual bool OnItemUse(SimpleInfo info){
        bool result=MessageManager.Instance.AsobiText(info.id,key);
        if(!result){
            MessageManager.Instance.ShowMessage("ここで使うものではないようだ");
        }
        return result;
    }

    public void ModKey(int num){
      key+="_"+num;
    }
}
