using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Two-choice panel: a Dialog whose two buttons each hide it and start their chat. Its visibility is
/// a saved flag, and while open it locks area changes.
/// </summary>
public class SelectPanel2taku : Dialog {
  [SerializeField]
  Text button1Text;
  [SerializeField]
  Text button2Text;

  ChatState chat1;
  ChatState chat2;

  public void SetKey(System.Object obj, string label1, ChatState chat1, string label2, ChatState chat2){
    var key=Utils.CreateFlagKey(obj,this.name);
    keyVisible=key + "_Visible";
    keyDone=key + "_Done";
    button1Text.text=label1;
    button2Text.text=label2;
    this.chat1=chat1;
    this.chat2=chat2;

    if(!GameManager.Instance.CONTINUE_MODE){
      FlagManager.Instance.SetSmallFlag(keyVisible,this.gameObject.activeSelf);
    }

    SyncVisible();
  }

  public void OnClickButton1(){
    VisibleOff();
    ChatManager.Instance.StartChat(chat1);
  }

  public void OnClickButton2(){
    VisibleOff();
    ChatManager.Instance.StartChat(chat2);
  }
}
