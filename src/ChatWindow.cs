/*
 * Handles a long press on the chat window by opening or closing the hatugen panel, but refuses
 * while PlaceManager's areaLockFlg is on.
 */
using UnityEngine;

public class ChatWindow : MonoBehaviour {

    public GameObject hatugenPanel;



    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
    
    }

    public void OnLongPressChatWindow() {
        Debug.Log( "OnLongPressChatWindow" );

        // While the area is locked, a "sys:" chat line is posted and the panel is left as it is.
        if (SingletonMonoBehaviour<PlaceManager>.Instance.areaLockFlg) {
            SingletonMonoBehaviour<ChatManager>.Instance.ExecuteChatString("sys:いまは発言できません");
            return;
        }


        // Ends the hatugen tutorial before the toggle, so it is switched off even when this press
        // closes the panel.
        if( SingletonMonoBehaviour<ChatManager>.Instance.tutorialHatugenMode) {
            SingletonMonoBehaviour<TutorialManager>.Instance.HatugenTutorialOff();
        }


        if (hatugenPanel.gameObject.activeSelf) {
            hatugenPanel.gameObject.SetActive(false);
            return;
        }

        hatugenPanel.gameObject.SetActive(true);
    }
}
