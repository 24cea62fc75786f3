/*
 * Typewriter display for one UI Text. SetNextLine moves the previous line to the backlog and
 * starts a new one, and Update reveals it one character per interval. The reveal pauses while the
 * scenario is waiting or the backlog is open, and ForceCompleteDisplayText shows the whole line at
 * once. IsComplete tells callers when the line is fully shown.
 */
using UnityEngine;
using UnityEngine.UI;


public class TextControllManager:SingletonMonoBehaviour<TextControllManager>
{
    /// <summary>
    /// デフォルトの一文字が表示される間隔
    /// </summary>
    [SerializeField]
    [Range(0.001f,0.3f)]
    float intervalForCharacterDisplay = 0.1f;
    /// <summary>
    /// イベント中に表示する事がある前回更新した文字数
    /// </summary>
    int lastUpdateCharacter=-1;

    /// <summary>
    /// イベント中に表示する事がある現在表示している文字数
    /// </summary>
    int displayCharacterCount;
    /// <summary>
    /// 現在表示している文章
    /// </summary>
    string currentText=string.Empty;

    /// <summary>
    /// 一文字ずつ表示するのに使っている時間
    /// </summary>
    float timer=0;

    /// <summary>
    /// 対象のテキスト
    /// </summary>
    [SerializeField]
    private Text _uiText=null;

    /// <summary>
    /// テキスト表示が完了しているかどうか
    /// </summary>
    public bool IsComplete;

    void Awake()
    {
        //シーンにひとつだけ存在させれるオブジェクトにする
        if(this != SingletonMonoBehaviour<TextControllManager>.Instance)
        {
            // Removes only this duplicate component and leaves its GameObject in place.
            Destroy(this);
            return;
        }
    }

    public void ClearText()
    {
        _uiText.text = string.Empty;
    }

    public void UnvisibleText()
    {
        Debug.Log("UnvisibleText");
        _uiText.gameObject.SetActive(false);
    }

    public void VisibleText()
    {
        Debug.Log("VisibleText");
        _uiText.gameObject.SetActive(true);
    }
    /// <summary>
    /// テキストの表示を完了する
    /// </summary>
    public void ForceCompleteDisplayText()
    {
        IsComplete = true;
        _uiText.text = currentText;
    }

    /// <summary>
    /// 次の行の個定
    /// </summary>
    /// <param name="text"></param>
    public void SetNextLine(string text)
    {
        if(!string.IsNullOrEmpty(currentText))
        {
            // The previous line goes to the backlog followed by a blank line; an empty line is not
            // logged.
            SingletonMonoBehaviour<BackLogManager>.Instance.AppendBackLog(currentText + "\n\n");
        }
        //現在フラグ更新
        currentText = text;
        displayCharacterCount = 0;
        //falseにしてupdateで表示開始
        IsComplete = false;
    }

    void Update()
    {
        //waitFlgがTrueの時、更新を止める
        if(ScenarioManager.Instance.m_waitFlg)
            return;

        if(BackLogManager.Instance.backlogMode)
            return;

        //再生が終わっていたら何もしない
        if(IsComplete)
            return;

        //タイマーに時間を足していく
        timer += Time.deltaTime;

        // At most one character appears per frame, and any time past the interval is dropped when
        // the timer resets.
        if(timer > intervalForCharacterDisplay)
        {
            //リセットしています
            timer = 0;
            displayCharacterCount++;

            //最後まで表示させた場合は再生を完了させる
            if(displayCharacterCount > currentText.Length)
            {
                IsComplete = true;
                return;
            }

            _uiText.text = currentText.Substring(0,displayCharacterCount);
        }
    }
}
