/*
 * Drives the title screen. On Awake it loads the save file and decides whether Continue is
 * offered. Its button handlers fade out and then switch scenes through GameManager. New Game
 * clears CONTINUE_MODE, resets playing data and goes to NovelTest, while Continue sets
 * CONTINUE_MODE and goes to the scene name stored in the save data.
 */
using UnityEngine;

public class Title : MonoBehaviour {

    public Fade fade;
    private Transform newGameBtn, continueGameBtn , creditButton;
    public Transform buttons;
    public GameObject loadErrDialog;
    [SerializeField] private Transform creditPanel , selectPanel;

    public void CloseCredit () {
        creditPanel.gameObject.SetActive ( false );
    }

    public void CloseSelect () {
        selectPanel.gameObject.SetActive ( false );
    }

	// Use this for initialization
	void Awake () {
        newGameBtn = buttons.transform.FindChild( "NewGameButton" );
        continueGameBtn =  buttons.transform.FindChild( "ContinueButton" );
        creditButton = buttons.transform.FindChild ( "CreditButton" );
        
        // With no save file, FirstTime runs and Awake returns early, so the Continue button keeps
        // whatever active state the scene gave it.
        if( SaveLoadManager.Instance.CheckFileExist() == false ){
            SaveLoadManager.Instance.FirstTime();
            return;
        }    

        bool result = SaveLoadManager.Instance.Load();
        if( result == true ) {
        } else {
            loadErrDialog.SetActive( true );
            buttons.gameObject.SetActive( false );
            SaveLoadManager.Instance.FirstTime();
        }

        // Continue appears only when a scene name is stored. Among the code shown, the tunnel's
        // LocalMain.Init is what writes that name.
        if( !string.IsNullOrEmpty ( SaveLoadManager.Instance.data.unitySceneName )) {
            Debug.Log ( " > > > > >> > " + SaveLoadManager.Instance.data.unitySceneName );
            continueGameBtn.gameObject.SetActive ( true );
        }else {
            continueGameBtn.gameObject.SetActive ( false );
        }

    }
	
	void Start () {
	}
    
    void Update () {
      
    }

    public void OnClickNew () {
        Debug.Log( "Now scene is " + Application.loadedLevelName);
        GameManager.Instance.CONTINUE_MODE = false;
        SaveLoadManager.Instance.InitPlayingData();
        TransitionManager.Instance.FadeOut ( 2f , OnCompleteFadeOut_NewGame , "type1", "black" );
    }

    public void OnClickLoad () {
        Debug.Log( "Now scene is " + Application.loadedLevelName);
        GameManager.Instance.CONTINUE_MODE = true;
        TransitionManager.Instance.FadeOut ( 2f , OnCompleteFadeOut_ContinueGame , "type1", "black");
    }

    public void OnClickCredit () {
        creditPanel.gameObject.SetActive ( true );
    }

    public void OnClickSelect () {
        selectPanel.gameObject.SetActive ( true );
    }

    public void OnClickLoadErrDialogBtn () {
        loadErrDialog.SetActive ( false );
        buttons.gameObject.SetActive ( true );
    }

    /// <summary>
    /// Both scene loads wait for the two-second fade to complete before calling NextScene.
    /// </summary>
    public void OnCompleteFadeOut_NewGame () {
        GameManager.Instance.NextScene ( "NovelTest" );
    }

    public void OnCompleteFadeOut_ContinueGame () {
        GameManager.Instance.NextScene( SaveLoadManager.Instance.data.unitySceneName ); 
    }
}
