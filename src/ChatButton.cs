/*
 * A pointer click turns off the chat tutorial when tutorial mode is on, then calls
 * ChatManager.DoKaiwa(false).
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ChatButton:MonoBehaviour,IPointerClickHandler
{

    void Start () {

    }

    void Update () {

    }

    public void OnPointerClick(PointerEventData eventData){
        if(ChatManager.Instance.tutorialMode){
            TutorialManager.Instance.ChatTutorialOff();
        }
        ChatManager.Instance.DoKaiwa(false);
    }

}
