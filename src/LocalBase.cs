/*
 * Base class for a local view. Subclasses override Init, InitOnlyOnce, OnView, OnViewOnlyOnce and
 * HatugenFunc, and the base runs them in order. It keeps FlagManager small flags under
 * localKeyInit and localKeyOnView, so each once-only hook fires only until its flag is saved.
 * Showing the view also hides the message, resets arrows, sets click point alpha and can lock
 * scrolling.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalBase : MonoBehaviour {

    protected string localKeyInit;
    protected string localKeyOnView;

    private ClickPoint[] clickPoints;

    protected string LocalKeyOnView {
        get {
            // Reading the key runs StartInit first, so an overriding Init has run before the key
            // is used; if the field stays null, null is returned and the next read tries again.
            return localKeyOnView ?? ( localKeyOnView = GetLocalKeyOnView() );
        }
    }

    public ClickPoint[] ClickPoints {
        get {
            // Also searches inactive children and caches the result on first use, so ClickPoints
            // added later are not included.
            return clickPoints ?? ( clickPoints = GetComponentsInChildren<ClickPoint>(true) );
        }
    }

    string GetLocalKeyOnView() {
        StartInit();
        return localKeyOnView;
    }

    /// <summary>
    /// When true, showing this view asks PlaceManager to lock scrolling; when false, scrolling is
    /// left alone.
    /// </summary>
    public bool DONT_SCROLL = false;


    private bool isInit = false;




    // Use this for initialization
    void Start () {
        Debug.Log( " LocalBase::Start()" );
        StartInit();
    }

    /// <summary>
    /// Guarded so that Start and the key getter together run Init at most once per instance.
    /// </summary>
    void StartInit() {
        if (isInit) return;
        isInit = true;
        Init();

        // Once the localKeyInit flag is saved, later instances skip InitOnlyOnce.
        if (SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag( localKeyInit ) == true ) {
            return;
        }
        InitOnlyOnce();
    }

    // Update is called once per frame
    void Update () {
    
    }



    /// <summary>
    /// In debug mode click points stay faintly visible at alpha 0.3; otherwise they become fully
    /// transparent but stay active.
    /// </summary>
    public void CheckClickPointAlpha() {
        //set grey to ClickPoint

        if ( SingletonMonoBehaviour<GameManager>.Instance.DEBUG_MODE ) {
            Alpha03ClickPoints();
        } else {
            Alpha0ClickPoints();
        }
    }

    public void Alpha03ClickPoints() {
        //set grey to ClickPoint

        ClickPoint[] cps = ClickPoints;

        foreach( ClickPoint cp in cps ) {
            Image img = cp.transform.GetComponent<Image>();
            img.color = new Color( img.color.r , img.color.g , img.color.b , 0.3f );
        }
    }

    public void Alpha0ClickPoints() {
        // Returns early in debug mode so the 0.3 alpha is not overwritten.
        if ( SingletonMonoBehaviour<GameManager>.Instance.DEBUG_MODE ) {
            return;
        }
        //set grey to ClickPoint

        ClickPoint[] cps = ClickPoints;

        foreach( ClickPoint cp in cps ) {
            Image img = cp.transform.GetComponent<Image>();
            img.color = new Color( img.color.r , img.color.g , img.color.b , 0f );
        }
    }

    public void InactiveClickPoints() {

        foreach( ClickPoint cp in ClickPoints ) {
            cp.gameObject.SetActive( false );
        }

    }

    public void SyncActiveClickPoints() {

        foreach( ClickPoint cp in ClickPoints ) {
            cp.SyncVisible();
        }

    }

    public virtual void Init() {
        Debug.Log( "LocalBase::Init()" );
    }

    /// <summary>
    /// Overrides should call this base so the flag is saved; otherwise InitOnlyOnce runs again on
    /// each new instance.
    /// </summary>
    public virtual void InitOnlyOnce() {
        SingletonMonoBehaviour<FlagManager>.Instance.SetSmallFlag(localKeyInit, true);
    }


    public void OnViewBase() {
        Debug.Log( "LocalBase::OnViewBase()" );
        // The message is hidden and the arrows are reset before OnView, so a subclass's OnView can
        // show its own.
        SingletonMonoBehaviour<MessageManager>.Instance.HideMessage();
        SingletonMonoBehaviour<PlaceManager>.Instance.InitArrows();
        CheckClickPointAlpha();

        if (DONT_SCROLL) {
            SingletonMonoBehaviour<PlaceManager>.Instance.LockScrollForLocal();
        }

        OnView();

        // Reading LocalKeyOnView here also makes sure init has run before OnViewOnlyOnce writes
        // the field directly.
        if (SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag(LocalKeyOnView) == true) return;
        OnViewOnlyOnce();
    }




    protected virtual void OnView() {
        Debug.Log( "LocalBase::OnView()" );
    }

    protected virtual void OnViewOnlyOnce() {
        SingletonMonoBehaviour<FlagManager>.Instance.SetSmallFlag(localKeyOnView, true);
    }


    /// <summary>
    /// The default does nothing.
    /// </summary>
    public virtual void HatugenFunc( string arg ) {
        Debug.Log( "LocalBase::HatugenFunc()" );
    }


}
