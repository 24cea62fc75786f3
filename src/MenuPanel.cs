/*
 * Menu panel that mirrors and toggles GameManager's debug mode and passes the change to the place
 * and viewer managers when they exist in the scene. It also saves, returns to the title after a
 * fade, and on return hides itself and asks the viewer to resync.
 */
using UnityEngine.UI;
using UnityEngine;

public class MenuPanel : MonoBehaviour {

    [SerializeField] Toggle toggleDebug;

    void Start() {

        // The toggle is synced to the current mode only when the panel first starts; later changes
        // to DEBUG_MODE made elsewhere are not reflected.
        if (SingletonMonoBehaviour<GameManager>.Instance.DEBUG_MODE == true) {
            toggleDebug.isOn = true;
        } else {
            toggleDebug.isOn = false;
        }


    }

    void Update() {

    }

    public void ShowMenu() {
        this.gameObject.SetActive(true);
    }

    public void OnClickTitle() {
      // The scene change waits for the fade-out callback.
      SingletonMonoBehaviour<TransitionManager>.Instance.FadeOut(2 , OnCompleteFadeOut_GoTitle , "type1" , "black" );
    }

    public void OnCompleteFadeOut_GoTitle() {
        SingletonMonoBehaviour<GameManager>.Instance.NextScene("title");
    }

    public void OnClickToggleDebug() {
        if (toggleDebug.isOn) {
            SingletonMonoBehaviour<GameManager>.Instance.DEBUG_MODE = true;
        } else {
            SingletonMonoBehaviour<GameManager>.Instance.DEBUG_MODE = false;
        }

        // PlaceManager
        PlaceManager placeManager = (PlaceManager)FindObjectOfType( typeof( PlaceManager ) );

        if (placeManager) {
            SingletonMonoBehaviour<PlaceManager>.Instance.ApplyDebugCheat();
        }

        // ViewerManager
        ViewerManager viewerManager = (ViewerManager)FindObjectOfType( typeof( ViewerManager ) );

        if (viewerManager) {
            SingletonMonoBehaviour<ViewerManager>.Instance.ApplyDebugCheat();
        }
    }

    public void OnClickSaveButton(){
        // Saves only if a SaveLoadManager is present.
        SaveLoadManager slmng = (SaveLoadManager)FindObjectOfType( typeof( SaveLoadManager ) );

        if (slmng) {
            SingletonMonoBehaviour<SaveLoadManager>.Instance.Save();
        }
    }

    public void OnClickReturn() {
        // The panel is hidden first, then the viewer is asked to show its state again.
        this.gameObject.SetActive(false);

        ViewerManager viewerManager = (ViewerManager)FindObjectOfType( typeof( ViewerManager ) );
        if (viewerManager) {
            SingletonMonoBehaviour<ViewerManager>.Instance.SyncShow();
        }
    }
}
