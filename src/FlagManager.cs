/*
 * Gives other code one place to read and write game progress. Every method reads or writes a field
 * of SaveLoadManager.Instance.data, so the values live in that data and persist only when
 * SaveLoadManager saves it. The fields cover slot and anime trigger strings, small and big boolean
 * flags, progress rates, integer counters and the in-progress chat state. The getters for strings,
 * flags and rates turn a missing key into null, false or 0 instead of throwing.
 */
using UnityEngine;
using System.Collections.Generic;
using AssemblyCSharp;

/// <summary>
/// フラグ管理クラス
/// </summary>
public class FlagManager : SingletonMonoBehaviour<FlagManager> {
  // Use this for initialization
  void Start() {
    
  }

  // Update is called once per frame
  void Update() {

  }

  void Awake()
  {
    // This class keeps no fields of its own, so a destroyed duplicate holds no state.
    if (this != FlagManager.Instance)
    {
      Debug.Log("FlagManager::Awake() Already exists Instance!!! Destroy this!!!!");
      Destroy(this);
      return;
    }
  }

  public void InitPlayData()
  {
		SaveLoadManager.Instance.InitPlayingData ();
  }

	public void SetTogglePanelName(string value){
		SaveLoadManager.Instance.data.togglePanelName = value;
	}


  /// <summary>
  /// スロット状態をFlagManageに入れます
  /// </summary>
  public void SetSlotValue(string key, string value)
  {
    SaveLoadManager.Instance.data.slot[key] = value;
  }



  /// <summary>
  /// SaveLoadからスロットの現在状態を取得
  /// </summary>
  public string GetSlotValue(string key)
  {
    string ret;
    try{
      // A missing slot key reads as null, whether the lookup throws the caught
      // KeyNotFoundException or returns a null entry.
      ret = (string)SaveLoadManager.Instance.data.slot[key];
    }
    catch(System.Collections.Generic.KeyNotFoundException){
      Debug.Log("KeyNotFoundException!");
      ret = null;
    }

    return ret;
  }


  /// <summary>
  /// メンバーのトリガー情報をセット 保持するのはセーブデータのみ
  /// </summary>
  public void SetAnimeTriggerValue(string key, string value)
  {
    SaveLoadManager.Instance.data.animeTrigger[key] = value;
  }

  /// <summary>
  /// アニメ情報の読み込み
  /// </summary>
  public string GetAnimeTriggerValue(string key)
  {
    string ret;
    try{
      ret = (string)SaveLoadManager.Instance.data.animeTrigger[key];
    }
    catch(System.Collections.Generic.KeyNotFoundException){
      Debug.Log("KeyNotFoundException!");
      ret = null;
    }

    return ret;
  }


  /// <summary>
  /// 小フラグの要求に応じ操作
  /// </summary>
  public void SetSmallFlag(string key, bool value = false)
  {
    Debug.Log(" SetSmallFlag> > > " + key + " : " + value);

    // Assigning through the indexer adds or overwrites the key. value defaults to false, so a call
    // with only a key clears the flag; ChatManager sets a chat's key here when that chat finishes.
    SaveLoadManager.Instance.data.smallKeys[key] = value;

  }


  /// <summary>
  /// 小フラグの中身取得
  /// </summary>
  public bool GetSmallFlag(string key)
  {
    Debug.Log(" GetSmallFlag> > > " + key);

    bool ret = false;

    try
    {
      // A key absent from the collection, or stored as null, reads as false.
      object obj = SaveLoadManager.Instance.data.smallKeys[key];
      if (obj != null)
      {
        ret = (bool)obj;
      }
    }
    catch (System.Collections.Generic.KeyNotFoundException)
    {
      Debug.Log("KeyNotFoundException!");
    }

    return ret;
  }


  /// <summary>
  /// 大フラグの要求に応じ操作
  /// </summary>
  public void SetBigFlag(string key, bool value = false)
  {
    Debug.Log(" SetBigFlag> > > " + key + " : " + value);

    // Same add-or-overwrite rule as small flags but in a separate collection, so one key name can
    // hold different values in each.
    SaveLoadManager.Instance.data.bigKeys[key] = value;

  }


  /// <summary>
  /// 大フラグの中身取得
  /// </summary>
  public bool GetBigFlag(string key)
  {
    Debug.Log(" GetBigFlag> > > " + key);

    bool ret = false;

    try
    {
      object obj = SaveLoadManager.Instance.data.bigKeys[key];
      if (obj != null)
      {
        ret = (bool)obj;
      }
    }
    catch (System.Collections.Generic.KeyNotFoundException)
    {
      Debug.Log("KeyNotFoundException!");
    }

    return ret;
  }



  public void SetProgRate(string key, int value)
  {

    SaveLoadManager.Instance.data.progRate[key] = value;

  }

  public int GetProgRate(string key)
  {
    int ret = 0;

    try
    {
      // A missing or null rate reads as 0.
      object obj = SaveLoadManager.Instance.data.progRate[key];

      if (obj != null)
      {
        ret = (int)obj;
      }
      return ret;
    }
    catch (System.Collections.Generic.KeyNotFoundException)
    {
      Debug.Log("KeyNotFoundException!");
    }

    return ret;

  }


  public void SetChatState(ChatState state)
  {
    // Passing null records that no chat is in progress; ChatManager does this when a chat ends,
    // and its Start resumes a non-null state that has a key.
    SaveLoadManager.Instance.data.chatState = state;
  }

  public ChatState GetChatState()
  {
    return SaveLoadManager.Instance.data.chatState;
  }

  public int IncrementCounter(string key)
  {
    // Unlike the getters above, the counter methods catch nothing, so the key must already hold an
    // int, which ResetCounter can create as 0. Example: a counter at 2 becomes 3, which is stored
    // and returned.
    int value = (int)SaveLoadManager.Instance.data.counter[key];
    value++;
    SaveLoadManager.Instance.data.counter[key] = value;

    return value;
  }

  public int GetCounter(string key)
  {
    return (int)SaveLoadManager.Instance.data.counter[key];
  }

  public void ResetCounter(string key)
  {
    SaveLoadManager.Instance.data.counter[key] = 0;
  }

}
