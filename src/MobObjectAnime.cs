/*
 * Drives an animated object whose visibility and last animator trigger are saved in FlagManager
 * under three keys. SetKey builds the keys from an owner object and this object's name.
 * SyncVisible restores both states after loading. Animation events lock and then unlock area
 * changes during the first full play, and an optional callback runs at the end of every play.
 * SetKey must be called before the other members, since they all read those keys.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MobObjectAnime : MonoBehaviour {

    protected string keyTrigger;
    protected string keyVisible;
    protected string keyPlayed;



    /// <summary>
    /// SetTriggerFlagToEND stores this trigger name, so a later SyncVisible sends "end" to the
    /// animator.
    /// </summary>
    private string END_STATE = "end";

    private Animator animator;
    private Action callBack;

    // Use this for initialization
    void Awake () {
        // Cached for SetTrigger; VisibleOn, VisibleOff and SyncVisible each fetch their own
        // components.
        animator = GetComponent<Animator>();
     }
    void Start() {
    }

    // Update is called once per frame
    void Update () {
    }

    public void AnimeStartEvent() {
        Debug.Log( "AnimeStartEvent" );

        // Locks area changes only before the first full play has been recorded, so replays do not
        // lock.
        if (SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag( keyPlayed ) == false ) {
            SingletonMonoBehaviour<PlaceManager>.Instance.LockAreaChange();
        }
    }

    public void AnimeEndEvent() {
        Debug.Log( "AnimeEndEvent" );

        // Checked before keyPlayed is set below, so this unlock pairs with the lock made in
        // AnimeStartEvent.
        if (SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag( keyPlayed ) == false ) {
            SingletonMonoBehaviour<PlaceManager>.Instance.UnlockAreaChange();
        }
        //一度終了したら、二度とAnimeなしで姿を現さない
        SingletonMonoBehaviour<FlagManager>.Instance.SetSmallFlag(keyPlayed, true);

        // Runs at the end of every play, not only the first.
        if (this.callBack != null) this.callBack();

    }

    public void SetTriggerFlagToEND() {
        Debug.Log( "<color=red> SetTriggerFlagToEND ---------> </color>" + this.keyTrigger );
        SingletonMonoBehaviour<FlagManager>.Instance.SetAnimeTriggerValue(this.keyTrigger , END_STATE);
    }

    public void SetKey( System.Object obj , Action callback = null ) {
        Debug.Log( "  MobObject::SetKey" );
        // For an object named "Door", the keys are built from obj with "Door_Trigger",
        // "Door_Visible" and "Door_Played".
        keyTrigger = Utils.CreateFlagKey(obj , this.name + "_Trigger");
        keyVisible = Utils.CreateFlagKey(obj , this.name + "_Visible");
        keyPlayed  = Utils.CreateFlagKey(obj , this.name + "_Played");

        this.callBack = callback;

        if (SingletonMonoBehaviour<GameManager>.Instance.CONTINUE_MODE == false) {
            //-------------------------------------
            // 本家ではキーが確実に定義作られてる前提なので、
            // 続きから読んだときに値が上書きされちゃう。ので初回のみにする
            //-------------------------------------
            SingletonMonoBehaviour<FlagManager>.Instance.SetSmallFlag(this.keyVisible, true);
        }
        // Applies the stored visibility and replays the stored trigger right away.
        SyncVisible();
    }

    /// <summary>
    /// Stores every trigger so SyncVisible can replay the latest one after a load.
    /// </summary>
    public void SetTrigger( string name ) {
        Debug.Log( "MobObject::SetTrigger > " + name );
        animator.SetTrigger(name);
        SingletonMonoBehaviour<FlagManager>.Instance.SetAnimeTriggerValue(this.keyTrigger , name);
    }

    void OnEnable(){
        Debug.Log( "OnEnable()" );
    }

    // 出現
    public virtual void VisibleOn() {
        // Only the Animator and Image are enabled or disabled; the GameObject stays active, so its
        // scripts keep running.
        SingletonMonoBehaviour<FlagManager>.Instance.SetSmallFlag(keyVisible, true);

        Animator anim = GetComponent<Animator>();
        Image img = GetComponent<Image>();

        if (anim) {
            anim.enabled = true;
        }

        if (img) {
            img.enabled = true;
        }
    }

    // 消失
    public virtual void VisibleOff() {
        Debug.Log( "VisibleOff keyVisible >>> " + keyVisible );

        SingletonMonoBehaviour<FlagManager>.Instance.SetSmallFlag(keyVisible, false);

        Animator anim = GetComponent<Animator>();
        Image img = GetComponent<Image>();

        if (anim) {
            anim.enabled = false;
        }

        if (img) {
            img.enabled = false;
        }


    }

    public void SyncVisible() {

        Debug.Log( "MobObject::SyncVisible >> key::" + keyVisible );
        // Before SetKey has run there is no key, so nothing is synced.
        if (keyVisible == null)
            return;

        if (SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag(keyVisible)) {
            Debug.Log( " visible TRUE" );

            Animator anim = GetComponent<Animator>();
            Image img = GetComponent<Image>();

            if (anim) {
                anim.enabled = true;
            }

            if (img) {
                img.enabled = true;
            }

        } else {
            Debug.Log( " visible FALSE" );

            Animator anim = GetComponent<Animator>();
            Image img = GetComponent<Image>();

            if (anim) {
                anim.enabled = false;
            }

            if (img) {
                img.enabled = false;
            }
        }

        // A null value means no trigger has been stored yet.
        string trigger = SingletonMonoBehaviour<FlagManager>.Instance.GetAnimeTriggerValue(this.keyTrigger);

        Debug.Log( "<color=red> keyTrigger ---------> </color>" + this.keyTrigger );

        if (trigger != null) {
            // SetTrigger also writes the same value back to FlagManager.
            SetTrigger(trigger);// ここで最新keyTriggerをセットしてる
        }
    }
}
