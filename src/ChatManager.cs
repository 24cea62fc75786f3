/*
 * Runs scripted chat conversations and draws each line as a node in a scrolling UI log. Init loads
 * every script from a JSON resource into chatData, keyed by id. StartChat copies a script's lines
 * into chatState, and each DoKaiwa call runs the line at chatState.counter through
 * ExecuteChatString. ExecuteChatString parses the colon-separated command, plays sounds, shakes
 * the screen, changes mobs and members, and writes the visible node. When the last line has run,
 * the chat is marked done with a small flag in FlagManager and any end callback registered through
 * AddChatFunc is called, while RebuildKaiwa redraws logged lines on continue without re-running
 * their effects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;
using MiniJSON;
using AssemblyCSharp;

public class ChatManager : SingletonMonoBehaviour<ChatManager>
{
  /// <summary>
  /// Prefab for speakers whose member font is human1, and also the fallback for any font not listed
  /// in SayChatWindow; nodeSayOnryo_Prefab is used only for font onryo.
  /// </summary>
  public RectTransform nodeSayHuman1_Prefab;
  public RectTransform nodeSayOnryo_Prefab;
  /// <summary>
  /// Prefab for narration, key, system and info lines; each write method fills its child named
  /// Message and sets the text color for its kind.
  /// </summary>
  public RectTransform nodeWriteActionPrefab;
  public GameObject content;
  public ScrollRect scrollRect;
  public GameObject chatButton;
  /// <summary>
  /// Active script: its key, the command lines copied from chatData, and counter, the index of the
  /// next line to run. The same object is handed to FlagManager.SetChatState, so counter advances
  /// show up in the save data.
  /// </summary>
  [HideInInspector]
  public ChatState chatState;
  [HideInInspector]
  public bool tutorialMode;
  [HideInInspector]
  public bool tutorialHatugenMode;

  /// <summary>
  /// Live chat nodes in display order; when Enqueue returns a pushed-out node, AddChatNode destroys
  /// it.
  /// </summary>
  public FixedSizeQueue<RectTransform> chatNodeQueue = new FixedSizeQueue<RectTransform>();

  private Hashtable parameters = new Hashtable();

  /// <summary>
  /// Raw command string most recently executed or replayed; CheckSameCharacterSay reads it before
  /// it is overwritten to see whether a say repeats the previous speaker.
  /// </summary>
  private string lastChatStr;

  // コマンド名と実際に行われる処理のペア
  private Dictionary<string, System.Action> chatFuncDic = new Dictionary<string, System.Action>();

  /// <summary>
  /// Log of every command string executed or replayed, in order, kept as the raw text.
  /// </summary>
  public FixedSizeQueue<string> chatQueue = new FixedSizeQueue<string>();

  private Color keyColor = Color.green;
  private Color systemColor = Color.yellow;
  private Color normalColor = Utils.CreateColorByString("d2d2d2");


  [SerializeField]
  private string dataPath;
  /// <summary>
  /// Script lines per chat id, filled by Init; a later JSON entry with the same id replaces the
  /// earlier one.
  /// </summary>
  private Dictionary<string, ChatInfo> chatData;

  /// <summary>
  /// Set to true on every AddChatNode call and never cleared in this class.
  /// </summary>
  public bool addNodeFlg;

  public void Awake()
  {
    // Only the registered singleton keeps the component and loads scripts; a duplicate removes
    // itself before Init runs.
    if (this != ChatManager.Instance)
    {
      Destroy(this);
      return;
    }
    Init();
  }

  // ロードのとき使うらしい
  public void RebuildChatWindow()
  {
    // Redraws the saved chat strings without repeating their sounds, shakes or member changes.
    RebuildKaiwa(SaveLoadManager.Instance.data.chatStrings);
  }

  // Use this for initialization
  void Start()
  {
    Debug.Log("********** ChatManager :: Start() ");

    // フラグマネージャーのチャットステート検査 再会対策 test
    ChatState state = FlagManager.Instance.GetChatState();

    // On continue the log is rebuilt first, so a resumed chat's next line follows it.
    if (GameManager.Instance.CONTINUE_MODE)
    {
      RebuildChatWindow();
    }

    // A saved state with an empty key means no chat was in progress. Otherwise StartChat resumes
    // at the saved counter, which already points past the last line executed, so no line is shown
    // twice.
    if (GameManager.Instance.CONTINUE_MODE && state != null)
    {
      Debug.Log("チャットステートがフラグマネージャに存在");
      if (!string.IsNullOrEmpty(state.key))
      {
        Debug.Log(">>>>>" + state.key);
        StartChat(state);
      }
    }
  }

  public void Init()
  {
    // No separator is inserted between Data and dataPath; any slash must be part of dataPath.
    TextAsset textAsset = Resources.Load("Data" + dataPath) as TextAsset;
    string jsonString = textAsset.text;
    // Expects a JSON array of objects, each with a string id and a com array of strings; each com
    // entry becomes one command line.
    var jsonArray = Json.Deserialize(jsonString) as IList;

    // Resets chatData so calling Init again reloads from scratch instead of merging with the old
    // entries.
    clearInfo();

    foreach (IDictionary it in jsonArray)
    {
      string id = (string)it["id"];
      IList com = (IList)it["com"];

      Debug.Log("id " + id);

      List<string> com_list = new List<string>();
      foreach (string str in com)
      {
        com_list.Add(str);
      }
      var info = new ChatInfo(id, com_list.ToArray());
      chatData[id] = info;
    }
    // The parsed lines have been copied into chatData, so the text asset can be released.
    Resources.UnloadAsset(textAsset);    
  }

  public void clearInfo()
  {
    chatData = new Dictionary<string, ChatInfo>();
  }

  // チャットの再開
  public void ChatBtnOn()
  {
    SoundManager.Instance.PlaySe("chaton");
    chatButton.SetActive(true);
  }

  public void ChatBtnOff()
  {
    chatButton.SetActive(false);
  }


  public void AddChatFunc(string name, System.Action action)
  {
    if (chatFuncDic == null)
    {
      Debug.Log("chatFunDic IS NULL!!!");
    }

    if (action == null)
    {
      return;
    }
    // Add throws if the same name is registered twice, while a null action is ignored. The name is
    // matched against a chat key when that chat finishes in DoKaiwa.
    chatFuncDic.Add(name, action);
  }


  public void StartChat(ChatState state)
  {
    if (state == null) { return; }

    Debug.Log(" StartChat  >>> state.key >> " + state.key);

    // クリアしてたらスルーする
    if (FlagManager.Instance.GetSmallFlag(state.key)) { return; }
    // DoKaiwa sets this key's small flag when the chat ends, so a finished chat never restarts
    // here. The area lock taken here is released only when DoKaiwa reaches the end.
    PlaceManager.Instance.LockAreaByChat();

    SetChatState(state);

    ChatBtnOn();

    // フラグ管理マネージャにステートをセットする
    FlagManager.Instance.SetChatState(state);

    // 会話を最初から始める
    DoKaiwa();

  }

  private void SetChatState(ChatState state)
  {
    Debug.Log("SetChatState >>> " + state.key);
    chatState = state;

    // Replaces whatever com the state held with the lines from chatData; an unknown key throws
    // KeyNotFoundException. counter is not reset, so a restored state carries on where it stopped.
    chatState.com = chatData[chatState.key].com;

  }

  /// <summary>
  /// Uses the same field layout as ExecuteChatString but only draws text. Sounds, shakes, mob
  /// visibility, triggers and member removal are not repeated, and yel, sound, soundShake and
  /// soundShakeYell draw nothing.
  /// </summary>
  public void RebuildKaiwa(string[] strs)
  {
    //これを読むとsay/yel/sys以外にももっと描画すべきものがいっぱいあることがわかる

    foreach (var str in strs)
    {
      // Logged again so the rebuilt chatQueue matches the replayed window.
      chatQueue.Enqueue(str);

      string[] tmp = str.Split(':');

      if (tmp[0] == "say")
      {
        SayChatWindow(tmp[1], tmp[2]);
      }
      else if (tmp[0] == "yel")
      {
      }
			else if (tmp [0] == "key") 
			{
				WriteKeyAction (tmp[1]);
			}
			else if(tmp[0] == "sys")
      {
        WriteSystemAction(tmp[1]);
      }
      else if (tmp [0] == "sound") 
      {
      }
      else if (tmp [0] == "soundShake") 
      {
      } 
      else if (tmp [0] == "soundShakeSay")
      {
        // Field 1 holds the sound name, so the speaker and text move to fields 2 and 3.
        SayChatWindow (tmp [2], tmp [3]);
      } 
      else if (tmp [0] == "soundSay") 
      {
        SayChatWindow (tmp [2], tmp [3]);
      } 
      else if (tmp [0] == "soundWrite")
      {
        // Field 2 is the text; the sound in field 1 is not played again.
        ChatManager.Instance.WriteAction (tmp [2]);
      } 
      else if (tmp [0] == "soundShakeYell") 
      {}
      else if (tmp [0] == "mobAnimeTriggerSay") 
      {
        // Place and trigger in fields 1 and 2 are skipped; only the spoken line is redrawn.
        var name = tmp [3];
        var msg = tmp [4];
        //T18の親は用がないので状態はいじらなくていいはず。上位の方かな。
        SayChatWindow (name, msg);
      } 
      else if (tmp [0] == "mobSimpleVisible") 
      {
        // For mob commands field 3 is the chat type (normal or key) and 4 the message.
        var chatType = tmp [3];
        var message = tmp [4];

        if (chatType == "normal") {
          WriteAction (message);
        } else if (chatType == "key") {
          WriteKeyAction (message);
        }

      } 
      else if (tmp [0] == "mobAnimeVisible") 
      {
        var chatType = tmp [3];
        var message = tmp [4];
        if (chatType == "normal") {
          WriteAction (message);
        } else if (chatType == "key") {
          WriteKeyAction (message);
        }
      }
      else if (tmp [0] == "cheatEye")     //C20
      {
        // cheatEye uses the say layout: speaker id in field 1, text in field 2.
        SayChatWindow (tmp [1], tmp [2]);
      }
      else if (tmp [0] == "removeMember")   //D20
      {
        // Field 1 is the member id, which is not acted on during replay.
        WriteAction (tmp[2]);
      } 
      else if (tmp [0] == "withMes")    //J11 委員長用
      {
        // Redrawn as plain text in normalColor, and the info message is not shown again.
        WriteAction (tmp [1]);
      }
      else //基本はここ
      {
        // Any other string is plain narration, and only the text before its first colon is shown.
        WriteAction(tmp[0]);
      }

      // Kept current so speaker merging in SayChatWindow works across replayed lines.
      lastChatStr = str;
    }

    // Zero is the bottom of the scroll range, so the view lands on the newest line.
    scrollRect.verticalNormalizedPosition = 0;
  }



  public void DoKaiwa(bool skip_flg = false)
  {
    // An empty script runs nothing and leaves counter unchanged.
    if (chatState.com == null || chatState.com.Length == 0)
    {
      Debug.Log("チャットステートがNULL!");
      return;
    }

    // Runs the current line before advancing, so afterwards counter names the next line to run.
    ExecuteChatString(chatState.com[chatState.counter]);

    chatState.counter++;

    // ENDにきたらチャットを抜けちゃう処理
    if (chatState.com.Length <= chatState.counter)
    {

      // Example: a script of length 3 ends on the third call, when counter goes from 2 to 3, so
      // the last line is shown in the same call that closes the chat.
      ChatBtnOff();

      FlagManager.Instance.SetChatState(null);
      // StartChat skips any state whose key has this flag set.
      FlagManager.Instance.SetSmallFlag(chatState.key, true);
      PlaceManager.Instance.UnlockAreaByChat();

      // チャット終了時に呼ぶ関数があれば呼び出す
      try
      {
        // The end callback is looked up by the chat key; a chat with no callback raises
        // KeyNotFoundException, which is caught and logged.
        var chatEndFunc = chatFuncDic[chatState.key];
        if (chatEndFunc != null) { chatEndFunc(); }
      }
      catch (System.Collections.Generic.KeyNotFoundException)
      {
        Debug.Log("KeyNotFoundException!");
      }

      return;
    }

  }


  public void ShowChat(string key)
  {
  }


  // 実行コマンドリスト
  public void ExecuteChatString(string tmpStr)
  {
    Debug.Log("ExecuteChatString >> " + tmpStr);

    //log
    chatQueue.Enqueue(tmpStr);

    // Field 0 names the command, and the remaining fields are its arguments in a fixed order for
    // each command.
    string[] tmp = tmpStr.Split(':');

    if (tmp[0] == "say")
    {
      SayChatWindow(tmp[1], tmp[2]);
    }
    else if (tmp[0] == "yel")
    {
    }
    else if (tmp[0] == "key")
    {
      WriteKeyAction(tmp[1]);
    }
		else if(tmp[0] == "sys")
    {
      WriteSystemAction(tmp[1]);
    }
    else if (tmp[0] == "sound") 
    {
      // Plays the sound effect named in field 1 and writes nothing.
      SoundManager.Instance.PlaySe (tmp[1]);
    } 
    else if (tmp[0] == "soundShake") 
    {
      SoundManager.Instance.PlaySe (tmp[1]);
      EffectManager.Instance.ShakeMainV();
    } 
    else if (tmp[0] == "soundShakeSay")
    {
      SoundManager.Instance.PlaySe (tmp[1]);
      EffectManager.Instance.ShakeMainV();
      SayChatWindow (tmp[2], tmp[3]);
    } 
    else if (tmp[0] == "soundSay") 
    {
      SoundManager.Instance.PlaySe (tmp[1]);
      SayChatWindow (tmp[2], tmp[3]);
    } 
    else if (tmp[0] == "soundWrite") 
    {
      SoundManager.Instance.PlaySe (tmp[1]);
      ChatManager.Instance.WriteAction (tmp[2]);
    } 
    else if (tmp[0] == "soundShakeYell") 
    {
      SoundManager.Instance.PlaySe (tmp[1]);
      EffectManager.Instance.ShakeMainV();
    }
    else if (tmp[0] == "mobAnimeTriggerSay") 
    {
      // Layout: place child name, animator trigger, speaker id, text.
      var placeName = tmp[1];
      var trigger = tmp[2];

      var name = tmp[3];
      var msg = tmp[4];

      //T18の親は用がないので状態はいじらなくていいはず。上位の方かな。

      //対象のmobObjectに指定のtriggerを
      MobObjectAnime mobAnime = GetMobAnimeCurrentFromPlace (placeName);

      mobAnime.SetTrigger (trigger);
      SayChatWindow (name, msg);

    } 
    else if (tmp [0] == "mobSimpleVisible") 
    {
      // Layout: place child name, visibility flag on or off, chat type normal or key, text. Any
      // other flag or chat type leaves that part undone.
      var placeName = tmp [1];
      var flag = tmp [2];
      var chatType = tmp [3];
      var message = tmp [4];

      MobObjectSimple mobSimple = GetMobSimpleCurrentFromPlace (placeName);

      if (flag == "on") {
        mobSimple.VisibleOn ();
      } else if (flag == "off") {
        mobSimple.VisibleOff ();
      }

      if (chatType == "normal") {
        WriteAction (message);
      } else if (chatType == "key") {
        WriteKeyAction (message);
      }

    } 
    else if (tmp [0] == "mobAnimeVisible") 
    {

      // Same layout as mobSimpleVisible, but the visibility flags are in and out.
      var placeName = tmp [1];
      var flag = tmp [2];
      var chatType = tmp [3];
      var message = tmp [4];

      MobObjectAnime mobAnime = GetMobAnimeCurrentFromPlace (placeName);

      if (flag == "in") {
        mobAnime.VisibleOn ();
      } else if (flag == "out") {
        mobAnime.VisibleOff ();
      }

      if (chatType == "normal") {
        WriteAction (message);
      } else if (chatType == "key") {
        WriteKeyAction (message);
      }

    } 
    else if (tmp [0] == "cheatEye")
    {
      SayChatWindow (tmp [1], tmp [2]);
    }
    else if(tmp [0] == "removeMember")   //テンプレから取ってきた
    {
      // Field 1 is the member id to remove and field 2 the line written afterwards.
      MemberManager.Instance.removeMemberById(tmp[1]); //テンプレから取ってきた
      WriteAction (tmp [2]);
    } 
    else if (tmp [0] == "withMes")    //はじめテンプレから取ってきた
    {
      // Field 1 is both written to the log and passed to MessageManager as a message.
      WriteActionWithMessage (tmp [1]);
    }
    else  //見えるチャットを表示
    {
      WriteAction(tmp[0]);
    }

    // Updated only after the command runs, so SayChatWindow above still saw the previous line.
    lastChatStr = tmpStr;

  }



  private MobObjectAnime GetMobAnimeCurrentFromPlace(string name){
    // Transform.Find searches below the current place object, so the name is relative to it and
    // may be a slash-separated path.
    var childTrs = PlaceManager.Instance.Local.transform.Find (name);

    return childTrs.GetComponent<MobObjectAnime>();
  }

  private MobObjectSimple GetMobSimpleCurrentFromPlace(string name){
    Debug.Log ("GetMobSimpleCurrentFromPlace " + name);
    var childTrs = PlaceManager.Instance.Local.transform.Find (name);

    return childTrs.GetComponent <MobObjectSimple>();
  }



  /// <summary>
  /// True only when the previous line was a plain say by the same id. Example: say:A:hi then
  /// say:A:ok shows ok without a name, but a say that follows a soundSay always gets the name,
  /// because the previous command is not say.
  /// </summary>
  private bool CheckSameCharacterSay(string name)
  {
    if (lastChatStr == null) {

      return false;
    }

    string[] tmp = lastChatStr.Split (':');

    if (tmp [0] == "say" && name == tmp [1]) 
    {
      return true;
    }
    return false;
  }


  private void WriteAction(string message)
  {
    // Empty text adds no node; the key, system and info variants do not make this check.
    if (message == string.Empty) { return; }

    var go = Instantiate(nodeWriteActionPrefab) as RectTransform;
    var msgTrs = go.FindChild("Message");
    var msgText = msgTrs.GetComponentInChildren<Text>();
    msgText.text = message;
    msgText.color = normalColor;

    AddChatNode(go);
  }


  private void WriteKeyAction(string message)
  {
    var go = Instantiate(nodeWriteActionPrefab) as RectTransform;
    var msgTrs = go.FindChild("Message");
    var msgText = msgTrs.GetComponentInChildren<Text>();
    msgText.text = message;
    msgText.color = keyColor;

    AddChatNode(go);
  }

  private void WriteSystemAction(string message)
  {
    var go = Instantiate(nodeWriteActionPrefab) as RectTransform;
    var msgTrs = go.FindChild("Message");
    var msgText = msgTrs.GetComponentInChildren<Text>();
    msgText.text = message;
    msgText.color = systemColor;

    AddChatNode(go);
  }

  private void WriteActionWithMessage(string message)
  {
    var go = Instantiate (nodeWriteActionPrefab) as RectTransform;
    var msgTrs = go.FindChild ("Message");
    var msgText = msgTrs.GetComponentInChildren<Text> ();
    // No color is set, so the prefab's own text color is kept.
    msgText.text = message;

    AddChatNode (go);

    // インフォメーションをだす
    MessageManager.Instance.ShowMessageWithKey (message, false);

  }


  private void SayChatWindow(string id, string message)
  {
    // The member's font picks the prefab, and member.color is parsed as the text color of the
    // spoken line.
    var member = MemberManager.Instance.GetMemberInfo(id);

    RectTransform go;

    switch (member.font)
    {
      case "human1" :
        go = Instantiate(nodeSayHuman1_Prefab) as RectTransform;
        break;
      case "onryo" :
        go = Instantiate(nodeSayOnryo_Prefab) as RectTransform;
        break;
      default :
        go = Instantiate(nodeSayHuman1_Prefab) as RectTransform;
        break;

    }

    var speakTrs = go.FindChild("Speak");
    var speakText = speakTrs.GetComponentInChildren<Text>();

    speakText.color = Utils.CreateColorByString(member.color);

    // 前回の発言者が同じだったら改行なし

    if (CheckSameCharacterSay(id))
    {
      // A continuation by the same speaker drops the bracketed name, so consecutive lines read as
      // one turn.
      speakText.text = message;
    }
    else{
      speakText.text = "[ " + member.name + " ] " + message;
    }

    AddChatNode(go);
  }


  private void YellChatWindow(string name, string message)
  {

  }


  private void AddChatNode(RectTransform rectTrans)
  {
    Debug.Log("AddChatNode()");
    if (scrollRect.verticalNormalizedPosition >= 1)
    {
      scrollRect.verticalNormalizedPosition = 0.99f;
    }
    // worldPositionStays is false, so the node keeps the prefab's local layout under content.
    rectTrans.SetParent(content.transform, false);

    // Enqueue returns the node pushed out when the queue is full, or null otherwise; the
    // pushed-out node is destroyed so the log does not keep growing.
    RectTransform nodeDelete = chatNodeQueue.Enqueue(rectTrans);
    if (nodeDelete != null)
    {
      Debug.Log("ABURE!!!");
      Destroy(nodeDelete.gameObject);
    }

    addNodeFlg = true;

  }

}
