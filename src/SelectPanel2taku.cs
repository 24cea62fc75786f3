using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Two-choice panel, modelled on Dialog: its visibility is a saved flag, and each button hides it and
/// starts its chat. While open it locks area changes.
/// </summary>
public class SelectPanel2taku : MonoBehaviour {
  [SerializeField]
  Text button1Text;
  [SerializeField]
  Text button2Text;

  ChatState chat1;
  ChatState chat2;

  protected string keyVisible;

  public void SetKey(System.Object obj, string label1, ChatState chat1, string label2, ChatState chat2){
    keyVisible=Utils.CreateFlagKey(obj,this.name) + "_Visible";
    button1Text.text=label1;
    button2Text.text=label2;
    this.chat1=chat1;
    this.chat2=chat2;

    if(!GameManager.Instance.CONTINUE_MODE){
      FlagManager.Instance.SetSmallFlag(keyVisible,this.gameObject.activeSelf);
    }

    if(FlagManager.Instance.GetSmallFlag(keyVisible)){
      VisibleOn();
    }else{
      VisibleOff();
    }
  }

  public void VisibleOn(){
    RectTransform rectTrans=GetComponent<RectTransform>();
    float xPos=PlaceManager.Instance.GetPlaceContentXpos();
    rectTrans.anchoredPosition=new Vector2(-xPos,rectTrans.anchoredPosition.y);

    PlaceManager.Instance.LockAreaChange();
    FlagManager.Instance.SetSmallFlag(keyVisible,true);
    this.gameObject.SetActive(true);
  }

  public void VisibleOff(){
    if(FlagManager.Instance.GetSmallFlag(keyVisible)){
      PlaceManager.Instance.UnlockAreaChange();
    }
    FlagManager.Instance.SetSmallFlag(keyVisible,false);
    this.gameObject.SetActive(false);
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
