using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スクロール制御
/// </summary>
public class ScrollController:MonoBehaviour
{
    /// <summary>
    /// スクロール部品
    /// </summary>
    ScrollRect scrollRect;

    /// <summary>
    /// 初期化
    /// </summary>
    void Awake()
    {
        //スクロール部品を探す
        scrollRect = gameObject.GetComponent<ScrollRect>();
    }

    /// <summary>
    /// フレーム更新
    /// </summary>
    void Update()
    {

    }

    /// <summary>
    /// スクロール位置変更時のハンドラ
    /// </summary>
    public void OnChangedScrollPosition(Vector2 position)
    {
        Debug.Log("OnChangedScrollPosition vector2 >"+scrollRect.verticalNormalizedPosition);
        // addNodeFlg is consumed once: the first scroll change after a node is added snaps to the
        // bottom. Later user scrolling is left alone.
        if(ChatManager.Instance.addNodeFlg){
            scrollRect.verticalNormalizedPosition = 0.0f;
            ChatManager.Instance.addNodeFlg = false;
        }
    }

    /// <summary>
    /// スクロールバーの値が変更された時のハンドラ
    /// </summary>
    void UpdateScrollbarHandler(float value)
    {
        // 0 is the bottom of the vertical scroll.
        scrollRect.verticalNormalizedPosition = 0.0f;
    }

    /// <summary>
    /// バーの値が変更された時のハンドラ
    /// </summary>
    void CompleteScrollbarHandler()
    {
        scrollRect.verticalNormalizedPosition = 0.0f;
    }
}
