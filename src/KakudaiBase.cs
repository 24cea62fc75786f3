/*
 * Base class for a kakudai view. Subclasses override Init, InitOnlyOnce, OnView and
 * OnViewOnlyOnce, and the base runs them in order. It keeps FlagManager small flags under
 * kakudaiKeyInit and kakudaiKeyOnView, so each once-only hook fires only until its flag is saved.
 * It also sets the alpha, active state and visibility of every ClickPoint beneath it.
 */
using UnityEngine;
using UnityEngine.UI;


public class KakudaiBase : MonoBehaviour {

    protected string kakudaiKeyInit;
    protected string kakudaiKeyOnView;

    private ClickPoint[] clickPoints;
 

    /// <summary>
    /// Reading the key runs StartInit first, so an overriding Init has run before the key is used;
    /// if the field is still null afterwards, null is returned and the next read tries again.
    /// </summary>
    protected string KakudaiKeyOnView {
        get {
            return kakudaiKeyOnView ?? ( kakudaiKeyOnView = GetKakudaiKeyOnView() );
        }
    }

    public ClickPoint[] ClickPoints {
        get {
            // Also searches inactive children and caches the result on first use, so ClickPoints
            // added later are not included.
            return clickPoints ?? ( clickPoints = GetComponentsInChildren<ClickPoint>(true) );
        }
    }

    string GetKakudaiKeyOnView() {
        StartInit();
        return kakudaiKeyOnView;
    }


    private bool isInit = false;

    protected virtual void Start() {
        StartInit();
    }

    /// <summary>
    /// Guarded so that Start and the key getter together run Init at most once per instance;
    /// InitOnlyOnce runs only while the kakudaiKeyInit flag is unset.
    /// </summary>
    void StartInit() {
        if (isInit) return;
        isInit = true;

        Init();

        if (SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag( kakudaiKeyInit ) == true ) {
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
        if ( SingletonMonoBehaviour<GameManager>.Instance.DEBUG_MODE ) {
            Debug.Log( "3333333333" );
            Alpha03ClickPoints();
        } else {
            Debug.Log( "00000000" );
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
        Debug.Log( "KakudaiBase::Alpha0ClickPoints" );

        // Returns early in debug mode so the 0.3 alpha is not overwritten.
        if ( SingletonMonoBehaviour<GameManager>.Instance.DEBUG_MODE ) {
            Debug.Log( "Debugモードなので return " );
            return;
        }

        ClickPoint[] cps = ClickPoints;

        foreach( ClickPoint cp in cps ) {
            Debug.Log( "cp.name > " + cp.name );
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
        Debug.Log( "KakudaiBase::Init()" );
    }


    /// <summary>
    /// On every show the order is: arrows reset, click point alpha applied, OnView, then
    /// OnViewOnlyOnce only if its flag is unset.
    /// </summary>
    public void OnViewBase() {
        Debug.Log( "KakudaiBase::OnViewBase()" );
        SingletonMonoBehaviour<PlaceManager>.Instance.InitArrows();
        CheckClickPointAlpha();
        OnView();

        // Reading KakudaiKeyOnView here also makes sure init has run before OnViewOnlyOnce writes
        // the field directly.
        if (SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag(KakudaiKeyOnView) == true) return;
        OnViewOnlyOnce();
    }




    /// <summary>
    /// Overrides should call this base so the flag is saved; otherwise InitOnlyOnce runs again on
    /// each new instance.
    /// </summary>
    public virtual void InitOnlyOnce() {
        SingletonMonoBehaviour<FlagManager>.Instance.SetSmallFlag(kakudaiKeyInit, true);
    }



    protected virtual void OnView() {
        Debug.Log( "KakudaiBase::OnView()" );
    }

    protected virtual void OnViewOnlyOnce() {
        SingletonMonoBehaviour<FlagManager>.Instance.SetSmallFlag(kakudaiKeyOnView, true);
    }
}
