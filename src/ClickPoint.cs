/*
 * Clickable scene point that runs a list of click states in sequence and keeps its progress and
 * visibility in FlagManager. SetKey must be called before any click: it stores the states, lets
 * each one append its index to its key, restores the saved state index and visibility flag, then
 * applies visibility. A click goes to the current state's OnItemUse when an item is selected,
 * otherwise to its OnClick. A state moves the point on by calling changeState.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ClickPoint:MonoBehaviour, IPointerClickHandler
{
    private IClickState[] stateArray;
    protected string keyStateProgCount;
    protected string keyVisible;
    protected int stateProgCount;
    private bool visibleStatusOnAwake;

    /// <summary>
    /// Records whether the object is active during Awake; SetKey uses this as the starting
    /// visibility in a new game.
    /// </summary>
    void Awake() {
      if(this.gameObject.activeSelf){
        visibleStatusOnAwake=true;
      }else{
        visibleStatusOnAwake=false;
      }
    }

    void Start () {
    }

    void Update () {

    }
    /// <summary>
    /// クリックした時に実行する関数リスト
    /// </summary>
    /// <param name="array"></param>
    public void SetKey(UnityEngine.Object obj, params IClickState[] array){
        Debug.Log("ClickPoint:: GameMode.CONTINUE_MODE >> "+GameManager.Instance.CONTINUE_MODE);
        stateArray=array;
        int i=0;
        foreach(var data in stateArray){
          data.ModKey(i);
          i++;
        }

        keyStateProgCount=Utils.CreateFlagKey(obj,this.name+"_StateProgCount");
        stateProgCount=FlagManager.Instance.GetProgRate(keyStateProgCount);

        keyVisible=Utils.CreateFlagKey(obj, this.name + "_Visible");

        // Only a new game seeds the flag from the scene; in continue mode the saved flag is kept
        // as it is.
        if(!GameManager.Instance.CONTINUE_MODE){
            FlagManager.Instance.SetSmallFlag(keyVisible,
              visibleStatusOnAwake);

        }

        SyncVisible();
    }
    public void VisibleOn(){
      FlagManager.Instance.SetSmallFlag(keyVisible,true);
      this.transform.gameObject.SetActive(true);
    }
    public void VisibleOff(){
      Debug.Log("VisibleOff keyVisible >>> "+keyVisible);
      FlagManager.Instance.SetSmallFlag(keyVisible,false);
      this.transform.gameObject.SetActive(false);
    }
    public void SyncVisible(){
      Debug.Log("ClickPoint::SyncVisible >> key::"+keyVisible);
      if(FlagManager.Instance.GetSmallFlag(keyVisible)){
        Debug.Log(" visible TRUE");
        this.transform.gameObject.SetActive(true);
      }else{
        Debug.Log(" visible FALSE");
        this.transform.gameObject.SetActive(false);
      }

    }






    public void OnPointerClick(PointerEventData eventData){
        Debug.Log("OnPointerClick >> "+keyVisible);
        if(ItemManager.Instance.selected){
            stateArray[stateProgCount].OnItemUse(ItemManager.Instance.selectedInfo);
        }else{
            stateArray[stateProgCount].OnClick();
        }
    }

    public void changeState(IClickState state){
      int index=0;
      foreach(var data in stateArray){
          // Matches by reference, so the caller must pass the same instance that was given to
          // SetKey.
          if(data==state){
            stateProgCount=index;
            break;
          }
          index++;
      }
      FlagManager.Instance.SetProgRate(keyStateProgCount,index);

    }
}
