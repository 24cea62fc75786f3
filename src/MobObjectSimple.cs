/*
 * Shows or hides a scene object by activating or deactivating its GameObject. The state is kept in
 * a FlagManager small flag whose key SetKey builds from an owner object and this object's name.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MobObjectSimple : MonoBehaviour {

    protected string keyVisible;

    /// <summary>
    /// The active state seen at Awake, used as the first saved value in a new game. An object
    /// inactive at load does not get Awake until it is activated, so for such an object this stays
    /// false.
    /// </summary>
    private bool visibleStatusOnAwake;

    void Awake(){
        if (this.gameObject.activeSelf)
            visibleStatusOnAwake = true;
        else
            visibleStatusOnAwake = false;
    }

    // Use this for initialization
    void Start () {
     }
    
    // Update is called once per frame
    void Update () {
    }

    public void SetKey( UnityEngine.Object obj ) {
        Debug.Log( "  MobObject::SetKey" );
        keyVisible = Utils.CreateFlagKey(obj , this.name + "_Visible");

        // In a new game the flag starts from the state seen at Awake.
        if (SingletonMonoBehaviour<GameManager>.Instance.CONTINUE_MODE == false) {
            //-------------------------------------
            // 本家ではキーが確実に定義作られてる前提なので、
            // 続きから読んだときに値が上書きされちゃう。ので初回のみにする
            //-------------------------------------
            SingletonMonoBehaviour<FlagManager>.Instance.SetSmallFlag(keyVisible, visibleStatusOnAwake);
        }
        SyncVisible();
    }


    void OnEnable(){
    }

    // 出現
    public virtual void VisibleOn() {
        // Does nothing until SetKey has built the key.
        if (keyVisible == null) return;
        SingletonMonoBehaviour<FlagManager>.Instance.SetSmallFlag(keyVisible, true);
        this.transform.gameObject.SetActive(true);
    }

    // 消失
    public virtual void VisibleOff() {
        if (keyVisible == null) return;
        SingletonMonoBehaviour<FlagManager>.Instance.SetSmallFlag(keyVisible, false);
        this.transform.gameObject.SetActive(false);
    }

    public void SyncVisible() {
        Debug.Log( "MobObject::SyncVisible >> key::" + keyVisible );

        if (keyVisible == null)
            return;
        
        // The flag value drives SetActive directly.
        if (SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag(keyVisible) == true) {
            this.transform.gameObject.SetActive(true);
        } else {
            this.transform.gameObject.SetActive(false);
        }
    }
}
