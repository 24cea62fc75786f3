/*
 * Reads the text typed into the hatugen panel, posts it to chat as the leader's line, passes it to
 * the current local view's HatugenFunc, then clears and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class HatugenPanel : MonoBehaviour {

    private InputField hatugenInputField;

    // Use this for initialization
    void Start () {
        // Finds the child named "InputField"; the button handler needs this reference to be set
        // first.
        Transform obj = this.transform.FindChild("InputField");
        hatugenInputField = obj.GetComponent<InputField>();
    }
    
    // Update is called once per frame
    void Update () {
    
    }

    public void OnPressHatugenButton() {
        Debug.Log( "OnPressHatugenButton" );

        string str = hatugenInputField.text;

        // Empty input sends nothing and only closes the panel.
        if (str == String.Empty) {
            CloseHatugenPanel();
            return;
        }

        // With leader id "a1" and text "hi", the chat string is "say:a1:hi".
        SingletonMonoBehaviour<ChatManager>.Instance.ExecuteChatString("say:" + SingletonMonoBehaviour<MemberManager>.Instance.Leader.id + ":" + str);
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("hatugen" , -1);

        SingletonMonoBehaviour<PlaceManager>.Instance.Local.HatugenFunc(str);

        CloseHatugenPanel();
        
    }

    public void CloseHatugenPanel() {
        Debug.Log( "CloseHatugenPanel" );

        // Clearing the text here means the panel starts empty the next time it opens.
        hatugenInputField.text = string.Empty;
        this.gameObject.SetActive(false);
    }
}
