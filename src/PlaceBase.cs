/*
 * Opens a place through PlaceManager.ChangeScene, passing this component's target and an x
 * position, or null and 0 when continuing a saved game.
 */
using UnityEngine;


public class PlaceBase : MonoBehaviour {

    public string target;
    public string placeName;



    // Use this for initialization
    protected virtual void Start () {
    }
    
    // Update is called once per frame
    void Update () {

    }

    public void OnView(float xpos = 0) {
        Debug.Log( "PlaceBase::OnView()" );

        if (SingletonMonoBehaviour<GameManager>.Instance.CONTINUE_MODE == true) {
            SingletonMonoBehaviour<PlaceManager>.Instance.ChangeScene(null , 0);
        } else {
            SingletonMonoBehaviour<PlaceManager>.Instance.ChangeScene(target , xpos);
        }
    }
}
