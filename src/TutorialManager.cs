/*
 * Shows one-time tutorial overlays that steer a tap to a single control. Each On method returns
 * early if its FlagManager flag is already set; otherwise it activates the shared lockPanel,
 * raises it to the end of its sibling list, then raises the target control and a cursor after it
 * so both draw above the lock. Off methods hide the lock and cursor and clear the mode flag on
 * ChatManager or ViewerManager. The chat and hatugen steps record their flag when shown, while the
 * kirikae and member-icon steps record it only when finished.
 */
using UnityEngine;

public class TutorialManager : SingletonMonoBehaviour<TutorialManager> {

    [SerializeField]
    private Transform lockPanel;
    [SerializeField]
    private Transform chatButton;
    [SerializeField]
    private Transform yubiCursol;
    [SerializeField]
    private Transform yubiCursolLongPress;
	[SerializeField]
	private Transform yubiCursolKirikae;
    [SerializeField]
    private Transform yubiCursolLongPress2;
    //move from members to UI
    private Transform memberIcon;
    [SerializeField]
    private Transform UI;
    [SerializeField]
    private Transform memberPanel;
	[SerializeField]
	private Transform kirikaeButton;
    [SerializeField]
    private Transform chatWindow;

	/// <summary>
	/// Only the registered singleton instance survives; a duplicate removes this component, not its
	/// GameObject.
	/// </summary>
	void Awake()
	{
		// メンバに自分自身のインスタンスをセット
		if(this != SingletonMonoBehaviour<TutorialManager>.Instance)
		{
			// 以降の処理は行わない
			Destroy(this);
			return;
		}
	}

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ChatTutorialOn()
    {
        // The flag is set at the end of this method, so the overlay appears at most once even if
        // ChatTutorialOff is never called.
        if (SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag("TUTORIAL_CHAT")) return;
		SingletonMonoBehaviour<ChatManager>.Instance.tutorialMode = true;
        lockPanel.gameObject.SetActive(true);
		// The lock is raised before the chat button so that the button ends up after it and stays
		// tappable.
		lockPanel.SetAsLastSibling();
		chatButton.SetAsLastSibling();
        yubiCursol.gameObject.SetActive(true);
		yubiCursol.SetAsLastSibling();
        SingletonMonoBehaviour<FlagManager>.Instance.SetSmallFlag("TUTORIAL_CHAT", true);
    }

    public void ChatTutorialOff()
    {
		SingletonMonoBehaviour<ChatManager>.Instance.tutorialMode = false;
        lockPanel.gameObject.SetActive(false);
        yubiCursol.gameObject.SetActive(false);
    }

	public void MemberViewTutorialOn(Transform icon)
	{
        if (SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag("TUTORIAL_ICON_LONGPRESS")) return;
		memberIcon = icon;
		lockPanel.gameObject.SetActive(true);
		lockPanel.SetAsLastSibling();
		// Sibling order only applies within one parent, so the icon is moved under UI to be placed
		// above the lock panel.
		memberIcon.SetParent(UI);
		memberIcon.SetAsLastSibling();
		yubiCursolLongPress.gameObject.SetActive(true);
		yubiCursolLongPress.SetAsLastSibling();
	}

	public void MemberViewTutorialOff()
	{
        // This is the same flag that On checks, so once the step is complete, later calls leave
        // the icon where it is.
        if (SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag("TUTORIAL_ICON_LONGPRESS")) return;
		memberIcon.SetParent(memberPanel);
		lockPanel.gameObject.SetActive(false);
		yubiCursolLongPress.gameObject.SetActive(false);
        SingletonMonoBehaviour<FlagManager>.Instance.SetSmallFlag("TUTORIAL_ICON_LONGPRESS", true);
    }

	public void KirikaeTutorialOn()
	{
		if (SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag("TUTORIAL_KIRIKAE")) return;
		// While this is true, ViewerManager.ToggleItemPanelAndMemberPanel ends this step by
		// calling KirikaeTutorialOff.
		SingletonMonoBehaviour<ViewerManager>.Instance.tutorialMode = true;
		lockPanel.gameObject.SetActive(true);
		lockPanel.SetAsLastSibling();
		kirikaeButton.SetAsLastSibling();
		yubiCursolKirikae.gameObject.SetActive(true);
		yubiCursolKirikae.SetAsLastSibling();
	}

	public void KirikaeTutorialOff()
	{
		SingletonMonoBehaviour<ViewerManager>.Instance.tutorialMode = false;
		lockPanel.gameObject.SetActive(false);
		yubiCursolKirikae.gameObject.SetActive(false);
		// The flag is stored only here, so the step is shown again until the toggle is actually
		// pressed.
		SingletonMonoBehaviour<FlagManager>.Instance.SetSmallFlag("TUTORIAL_KIRIKAE", true);
	}

    public void HatugenTutorialOn()
    {
        if (SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag("TUTORIAL_HATUGEN")) return;
        SingletonMonoBehaviour<ChatManager>.Instance.tutorialHatugenMode = true;
        lockPanel.gameObject.SetActive(true);
        lockPanel.SetAsLastSibling();
        chatWindow.SetAsLastSibling();
        yubiCursolLongPress2.gameObject.SetActive(true);
        yubiCursolLongPress2.SetAsLastSibling();
        SingletonMonoBehaviour<FlagManager>.Instance.SetSmallFlag("TUTORIAL_HATUGEN", true);
    }

    public void HatugenTutorialOff()
    {
        SingletonMonoBehaviour<ChatManager>.Instance.tutorialHatugenMode = false;
        lockPanel.gameObject.SetActive(false);
        yubiCursolLongPress2.gameObject.SetActive(false);
        // The chat button is raised again once the lock is hidden.
        chatButton.SetAsLastSibling();
    }

}
