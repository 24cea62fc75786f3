/// <summary>
/// KAKUDAI MANAGER
///  --虫眼鏡の表示を受け持ちます--
/// </summary>
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A singleton that moves a prebuilt child of disableKakudaiCanvas into kakudaiContent for viewing
/// and returns it on close. It also decides which of the item panel or the member panel is drawn on
/// top.
/// </summary>
public class ViewerManager : SingletonMonoBehaviour<ViewerManager> {

    /// <summary>
    /// 普段のビュアー
    /// </summary>
    public GameObject placeView;
    /// <summary>
    /// 拡大時のビュアー
    /// </summary>
    public GameObject kakudaiView;
    /// <summary>
    /// 場所の場合の名前表示
    /// </summary>
    public Text nameText;
    /// <summary>
    /// ビュアーの中身
    /// </summary>
    public GameObject kakudaiContent;

	/// <summary>
	/// Turned on by ShowKakudaiView and off by CloseView; it is raised last so that the viewer is
	/// not covered.
	/// </summary>
	public Transform backGround;

    /// <summary>
    /// ジェスチャークラス
    /// </summary>
    private KakudaiGesture gesture;

    /// <summary>
    /// 現在使用中の場所ID
    /// 空文字はビュアー表示しない
    /// </summary>
    [HideInInspector]
    public string usingID;

    /// <summary>
    /// ビュアー表示中かのフラグ
    /// </summary>
    [HideInInspector]
    public bool show;
    /// <summary>
    /// Set by TutorialManager.KirikaeTutorialOn; the next panel toggle then ends that tutorial
    /// step.
    /// </summary>
    [HideInInspector]
    public bool tutorialMode;

    [SerializeField]
    private Transform disableKakudaiCanvas;
    /// <summary>
    /// The child currently borrowed from disableKakudaiCanvas, or null. It must be returned before
    /// another is borrowed.
    /// </summary>
    private Transform tmpKakudai;
    [SerializeField]
    private Transform toggleItemAndMemberButton;
    [SerializeField]
    private Transform members;
    [SerializeField]
    private Transform items;

    /// <summary>
    /// Holds ITEM_PANEL or MEMBER_PANEL; it is stored through FlagManager.SetTogglePanelName and
    /// restored in Start when continuing.
    /// </summary>
    private string currentPanel;
    private string ITEM_PANEL = "itempanel";
    private string MEMBER_PANEL = "memberpanel";

    /// <summary>
    /// 他のクラスから参照されてもインスタンスが生成されないようにする
    /// </summary>
    void Awake()
    {
		// メンバに自分自身のインスタンスをセット
		if(this != SingletonMonoBehaviour<ViewerManager>.Instance)
		{
			// 以降の処理は行わない
			Destroy(this);
			return;
		}
    }

    /// <summary>
    /// Any value other than ITEM_PANEL, including null, switches to the item panel. For example,
    /// from MEMBER_PANEL the items move to the top.
    /// </summary>
    public void ToggleItemPanelAndMemberPanel()
    {
        // Selections in both lists are cleared before the switch.
        SingletonMonoBehaviour<ItemManager>.Instance.UnSelect();
        SingletonMonoBehaviour<MemberManager>.Instance.UnSelect();
        if (currentPanel == ITEM_PANEL)
        {
            currentPanel = MEMBER_PANEL;
            members.SetAsLastSibling();
        }else{
            currentPanel = ITEM_PANEL;
            items.SetAsLastSibling();
        }
        SingletonMonoBehaviour<FlagManager>.Instance.SetTogglePanelName(currentPanel);
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("button1", -1);
        if (tutorialMode)
        {
			SingletonMonoBehaviour<TutorialManager>.Instance.KirikaeTutorialOff();
        }
    }

    /// <summary>
    /// Returns without sound or state change if the name is already current. Any name other than
    /// ITEM_PANEL selects the member panel, so "x" shows the members.
    /// </summary>
    public void SetItemAndMemberPanel(string name)
    {
        if (currentPanel == name) return;
        SingletonMonoBehaviour<ItemManager>.Instance.UnSelect();
        SingletonMonoBehaviour<MemberManager>.Instance.UnSelect();
        if (name == ITEM_PANEL)
        {
            currentPanel = ITEM_PANEL;
            items.SetAsLastSibling();
        }else{
            currentPanel = MEMBER_PANEL;
            members.SetAsLastSibling();
        }
        SingletonMonoBehaviour<FlagManager>.Instance.SetTogglePanelName(currentPanel);
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("button1", -1);
    }

    /// <summary>
    /// 拡大表示
    /// </summary>
    /// <param name="info">場所ID</param>
    public void ShowKakudaiView(SimpleInfo info)
    {
        Debug.Log("ShowKakudaiView");
        // While the area is locked, a system chat line is posted and nothing else changes.
        if(SingletonMonoBehaviour<PlaceManager>.Instance.areaLockFlg){
            SingletonMonoBehaviour<ChatManager>.Instance.ExecuteChatString("sys:いま、それはできません");
            return;
        }
		backGround.gameObject.SetActive(true);

		// The gesture page is reset to 0 without a tween on every open.
		gesture.changePageWithNoTween(0);
        //ビュアー設定
        usingID = info.id;
        nameText.text = info.name;
        // The gesture is enabled only on the first open; opening again while shown only swaps the
        // content.
        if (!show)
        {
            gesture.EnableGesture();
            show = true;
        }

        //インスタンスのスクロールを元に戻させる
        if (tmpKakudai)
        {
            tmpKakudai.SetParent(disableKakudaiCanvas, false);
            tmpKakudai = null;
        }
        //アイテムで開いていた場合のセレクト解除
        if (SingletonMonoBehaviour<ItemManager>.Instance.selectedInfo != null && SingletonMonoBehaviour<ItemManager>.Instance.selectedInfo.id == info.id)
        {
            SingletonMonoBehaviour<ItemManager>.Instance.UnSelect();
        }
        if (SingletonMonoBehaviour<MemberManager>.Instance.selectedInfo != null && SingletonMonoBehaviour<MemberManager>.Instance.selectedInfo.id == info.id)
        {
            SingletonMonoBehaviour<MemberManager>.Instance.UnSelect();
        }
        //ビュアーがメッセージウィンドウに隠れないようにする
        backGround.SetAsLastSibling();
        //ビュアー生成
        Transform t = disableKakudaiCanvas.transform.FindChild(info.resource);
        t.SetParent(kakudaiContent.transform, false);
        t.SetAsLastSibling();
        tmpKakudai = t;
        SingletonMonoBehaviour<ParticleManager>.Instance.SetActiveFalseParticles();

        SingletonMonoBehaviour<MessageManager>.Instance.HideMessage();

        ResetKakudaiContentPosition();

        kakudaiView.transform.SetAsLastSibling();
        
        // The open entry is written to save data and set to null again by CloseView.
        SingletonMonoBehaviour<SaveLoadManager>.Instance.data.kakudaiInfo = info;
        //拡大されているモノのhide処理を行う
        KakudaiBase kb = t.GetComponent<KakudaiBase>();
        kb.OnViewBase();
    }

    void ResetKakudaiContentPosition()
    {
        Debug.Log("ResetKakudaiContentPosition");
        KakudaiGesture kg = kakudaiContent.GetComponent<KakudaiGesture>();
    }

    /// <summary>
    /// ビュアーの表示を切り替え
    /// kakudaiViewかplaceViewを表示する
    /// </summary>
    public void SyncShow()
    {
        // When shown, the current content is notified again. Otherwise the place list is refreshed
        // and placeView is raised.
        if (show)
        {
            //ビュアー表示時は拡大monoへ伝達
            if (tmpKakudai)
            {
                KakudaiBase kb = tmpKakudai.GetComponent<KakudaiBase>();
                kb.OnViewBase();
            }
        }
        else
        {
            //placeリストの画像の虫眼鏡マークをアクティブにする
            SingletonMonoBehaviour<PlaceManager>.Instance.LocalOnViewBase();
            placeView.transform.SetAsLastSibling();
        }

    }

    /// <summary>
    /// ビュアーのclose
    /// </summary>
    public void CloseView()
    {
        Debug.Log("CloseView()");
        // The same area-lock guard as ShowKakudaiView applies, and the viewer stays open.
        if (SingletonMonoBehaviour<PlaceManager>.Instance.areaLockFlg)
        {
            SingletonMonoBehaviour<ChatManager>.Instance.ExecuteChatString("sys:いま、それはできません");
            return;
        }
		backGround.gameObject.SetActive(false);

        //close時にビュアー内の拡大済みのコンテンツがスクロールしていた場合、スクロールを元に戻させる
        if (tmpKakudai)
        {
            tmpKakudai.SetParent(disableKakudaiCanvas, false);
            tmpKakudai = null;
        }
        //ビュアー使用中ID空文字
        usingID = string.Empty;
        //表示OFF
        gesture.DisableGesture();
        show = false;
        //ビュアー表示切替処理呼び出し
        SingletonMonoBehaviour<ViewerManager>.Instance.SyncShow();

        SingletonMonoBehaviour<SaveLoadManager>.Instance.data.kakudaiInfo = null;
        SingletonMonoBehaviour<MessageManager>.Instance.HideMessage();
    }

    // Use this for initialization
    void Start()
    {
        // The gesture is cached here, so ShowKakudaiView and CloseView depend on Start having run.
        gesture = kakudaiContent.GetComponent<KakudaiGesture>();
        // Continued games restore the saved panel order; new games start on MEMBER_PANEL without
        // reordering.
        if (SingletonMonoBehaviour<GameManager>.Instance.CONTINUE_MODE)
        {
            currentPanel = SingletonMonoBehaviour<SaveLoadManager>.Instance.data.togglePanelName;
            if (currentPanel == ITEM_PANEL)
            {
                items.SetAsLastSibling();
            }
            else
            {
                members.SetAsLastSibling();
            }
        }
        else
        {
            currentPanel = MEMBER_PANEL;
        }

    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Forwards to CheckClickPointAlpha on the current content and does nothing when no content is
    /// borrowed.
    /// </summary>
    public void ApplyDebugCheat()
    {
        if (tmpKakudai)
        {
            KakudaiBase kb = tmpKakudai.GetComponent<KakudaiBase>();
            kb.CheckClickPointAlpha();
        }
    }

}
