/*
 * Loads a scenario text resource, splits it into lines at "@br", and passes the lines one by one
 * to CommandController. Start resets play flags and records the current scene in save data when
 * those managers exist, then loads LoadFileName and runs the first line. After that, taps call
 * RequestNextLine. Update preloads the next line once per line after its text is fully shown. Wait
 * blocks input for a delay, and JumpScene fades out before the next scene loads.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System;

public class ScenarioManager : SingletonMonoBehaviour<ScenarioManager> {

// -------------- public --------------
  public string LoadFileName; // ロードするテキストファイルの名前
  
  [HideInInspector]
  public string[] m_scenarios; // シナリオ格納用
  [HideInInspector]
  public int m_currentLine; // 行数管理用
  /// <summary>
  /// True once the line at m_currentLine has been preloaded; each advance resets it.
  /// </summary>
  [HideInInspector]
  public bool m_isCallPreload;
  [HideInInspector]
  public bool m_waitFlg;

  public Fade fade;

  private string m_next;
// -------------- method -------------
  private void Awake()
  {
    // A second ScenarioManager component destroys itself, so only the registered instance runs
    // scenarios.
    if (this != SingletonMonoBehaviour<ScenarioManager>.Instance)
    {
      Destroy(this);
      return;
    }

  }
  
  private void Start()
  {
    // The FindObjectOfType checks avoid touching the FlagManager and SaveLoadManager singletons
    // when those objects are not in the scene.
    FlagManager flag = (FlagManager)FindObjectOfType(typeof(FlagManager));
    if (flag)
    {
      SingletonMonoBehaviour<FlagManager>.Instance.InitPlayData();
    }
    SaveLoadManager savedata = (SaveLoadManager)FindObjectOfType(typeof(SaveLoadManager));
    if(savedata)
    {
      SingletonMonoBehaviour<SaveLoadManager>.Instance.data.unitySceneName = Application.loadedLevelName;
    }
    UpdateLines(LoadFileName);
    // UpdateLines disables this manager when the scenario is missing.
    if (!this.enabled) return;
    RequestNextLine();
  }

  /// <summary>
  /// 次のシーンへジャンプします
  /// </summary>
  /// <param name="next">次のシーン名</param>
  /// <param name="time">フェードアウトする時間</param>
  /// <param name="type">フェードアウトタイプ</param>
  /// <param name="color">フェードアウトの色</param>
  public void JumpScene(string next, float time, string type, string color)
  {
    // The scene name is stored because the fade-out callback takes no arguments.
    m_next = next;
    SingletonMonoBehaviour<TextControllManager>.Instance.UnvisibleText();
    SingletonMonoBehaviour<TransitionManager>.Instance.FadeOut(time, OnCompleteFadeOut_Jump, type, color);
  }

  public void OnCompleteFadeOut_Jump()
  {
    SingletonMonoBehaviour<GameManager>.Instance.NextScene(m_next);
  }

  /// <summary>
  /// シナリオ更新
  /// </summary>
  /// <param name="fileName">File name.</param>
  public void UpdateLines(string fileName)
  {
    // Scenario files are read from a "Scenario" folder under Resources, by name without extension.
    TextAsset textAsset = (TextAsset)Resources.Load("Scenario/" + fileName);
    if(textAsset == null)
    {
      Debug.LogError("シナリオファイルが見つかりませんでした");
      Debug.LogError("ScenarioManagerを無効化します");
      this.enabled = false;
      return;
    }
    // Empty entries are kept, so "A@brB@br" becomes "A", "B" and "", and the empty last line is
    // still sent as a line.
    m_scenarios = textAsset.text.Split(new string[]{ "@br" }, System.StringSplitOptions.None);
    m_currentLine = 0;
    Resources.UnloadAsset(textAsset);
  }

  public void Wait(float time)
  {
    m_waitFlg = true;
    StartCoroutine(CoWait(time));
  }

  private IEnumerator CoWait(float time)
  {
    yield return new WaitForSeconds(time);
    // Text processing runs before m_waitFlg clears, so taps stay blocked until it has been called.
    SingletonMonoBehaviour<CommandController>.Instance.TextProcess();
    m_waitFlg = false;
  }

  public void RequestNextLine()
  {
    // The current line is run first, then the index advances and the preload flag resets, so
    // Update can preload the new current line.
    SingletonMonoBehaviour<CommandController>.Instance.CommandProcess(m_scenarios[m_currentLine]);
    m_currentLine++;
    m_isCallPreload = false;
  }


  private void Update()
  {
    if(SingletonMonoBehaviour<TextControllManager>.Instance.IsComplete) // 全部表示されている状態で次の行を先読み
    {
      // The flag limits preloading to once per line, although Update checks every frame.
      if (m_currentLine < m_scenarios.Length && !m_isCallPreload)
      {
        SingletonMonoBehaviour<CommandController>.Instance.PreCommandProcess(m_scenarios[m_currentLine]);
        m_isCallPreload = true;
      }
    }
  }

}
