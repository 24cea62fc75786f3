/*
 * Yes/no dialog whose visibility is stored as a FlagManager flag and which blocks area changes
 * while it is shown. SetKey builds the flag keys from the owner object and the dialog's name, sets
 * the title and the Yes callback, seeds the flag from the scene in a new game, and then applies
 * it. Showing the dialog locks area changes. Hiding it unlocks them only when the flag said the
 * dialog was visible, so repeated hides don't unlock twice.
 */
using UnityEngine;

using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class Dialog : MonoBehaviour {
  [SerializeField]
  Text titleText;


  Action yesFunc;

  protected string keyVisible;
  protected string keyDone;

  void Start () {

  }
  void Update () {

  }
  public void OnClickYes(){
    VisibleOff();
    // The dialog is hidden before the callback runs; if no callback was given through SetKey, this
    // line throws.
    yesFunc();
  }
  public void OnClickNo(){
    VisibleOff();
  }
  public void SetKey(System.Object obj,string title,Action callback){
    var key=Utils.CreateFlagKey(obj,this.name);
    keyVisible=key + "_Visible";
    keyDone=key + "_Done";
    this.titleText.text=title;
    this.yesFunc=callback;

    if(!GameManager.Instance.CONTINUE_MODE){
        if(this.gameObject.activeSelf){
          FlagManager.Instance.SetSmallFlag(keyVisible,true);
        }else{
          FlagManager.Instance.SetSmallFlag(keyVisible,false);
        }
    }

    SyncVisible();
  }
  void OnEnable(){
    Debug.Log("OnEnable()");
  }
  public void VisibleOn(){
    Debug.Log("VisibleOn keyVisible >>> "+keyVisible);
    if(FlagManager.Instance.GetSmallFlag(keyDone)) return;
    //強制的にスクロールの中央に表示する
    RectTransform rectTrans=GetComponent<RectTransform>();

    float xPos=PlaceManager.Instance.GetPlaceContentXpos();
    rectTrans.anchoredPosition=new Vector2(-xPos,rectTrans.anchoredPosition.y);

    PlaceManager.Instance.LockAreaChange();
    FlagManager.Instance.SetSmallFlag(keyVisible,true);
    this.gameObject.SetActive(true);
  }
  public void VisibleOff(){
    Debug.Log("VisibleOff keyVisible >>> "+keyVisible);
    if(FlagManager.Instance.GetSmallFlag(keyVisible)){
        PlaceManager.Instance.UnlockAreaChange();
    }
    FlagManager.Instance.SetSmallFlag(keyVisible,false);
    this.gameObject.SetActive(false);
  }

  public void SyncVisible(){
    Debug.Log("SelectPanel::SyncVisible >> key::"+keyVisible);
    // Before SetKey there is no key, so nothing changes.
    if(keyVisible==null)return;

    if(FlagManager.Instance.GetSmallFlag(keyVisible)){
      Debug.Log(" visible TRUE");
      VisibleOn();
    }else{
      Debug.Log(" visible FALSE");
      VisibleOff();
    }
  }

}
