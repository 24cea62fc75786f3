/*
 * Shows and hides a scrollable backlog panel that collects appended scenario text. Show sets
 * backlogMode, which the input handlers check. It then hides the scenario text through
 * TextControllManager and, after a short delay, resets the scrollbar and brings the backlog window
 * to the front. Hide restores the text, puts the main window and menu button back on top, and
 * clears backlogMode.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// バックログの表示・非表示をコントロールします
/// </summary>
public class BackLogManager : SingletonMonoBehaviour<BackLogManager> {

  // -------------- private -------------
  [SerializeField]
  private Transform menuButton;
  [SerializeField]
  private Text backlogText;
  [SerializeField]
  private Transform backlogWindow;
  [SerializeField]
  private Transform mainWindow;
  [SerializeField]
  private Transform returnButton;
  [SerializeField]
  private NovelInputGesture ges;
  [SerializeField]
  private Scrollbar bar;

  [HideInInspector]
  public bool backlogMode;

  // -------------- method -------------
  public void Awake()
  {
    // Only the registered singleton instance stays; a second BackLogManager component destroys
    // itself.
    if (this != SingletonMonoBehaviour<BackLogManager>.Instance)
    {
      Destroy(this);
      return;
    }
  }

  // Use this for initialization
  private void Start () {
    // The game starts with the backlog hidden, which also makes the scenario text visible and
    // leaves backlogMode false.
    Hide();
  }
  
  // Update is called once per frame
  private void Update () {
  }

  /// <summary>
  /// Test this instance.
  /// </summary>
  public void test()
  {
    Debug.Log("⊂(´・ω・`)⊃ バッ");
  }

  /// <summary>
  /// バックログに文字列を追加します
  /// </summary>
  /// <param name="text">Text.</param>
  public void AppendBackLog(string text)
  {
    // Text is appended with no separator, so callers must include their own line breaks.
    backlogText.text += text;
  }

  /// <summary>
  /// バックログを表示します
  /// </summary>
  public void Show()
  {
    backlogMode = true;
    SingletonMonoBehaviour<TextControllManager>.Instance.UnvisibleText();
    StartCoroutine("AdjustScrollPosition");
  }

  private IEnumerator AdjustScrollPosition()
  {
    //Graphicの更新を待つため
    //0.1秒待機する
    yield return new WaitForSeconds(0.1f);
    bar.value = 0f;
    // Being the last sibling makes the window draw above the other children of its parent.
    backlogWindow.SetAsLastSibling();
    returnButton.gameObject.SetActive(true);
  }

  /// <summary>
  /// バックログを非表示にします
  /// </summary>
  public void Hide()
  {
    SingletonMonoBehaviour<TextControllManager>.Instance.VisibleText();
    mainWindow.SetAsLastSibling();
    // The menu button is moved after the main window, so it ends up drawn above it.
    menuButton.SetAsLastSibling();
    // The return button appears only when Show's delayed coroutine finishes.
    returnButton.gameObject.SetActive(false);
    backlogMode = false;
  }

}
