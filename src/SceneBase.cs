/*
 * Opens a local view through PlaceManager.ChangeLocal with the target, an x position and true, or
 * with null, 0 and false when continuing a saved game.
 */
using UnityEngine;


public class SceneBase : MonoBehaviour {

    public string target;


    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {

    }



    public void OnView(float xpos = 0) {
        Debug.Log( "SceneBase::OnView()" );

        if (SingletonMonoBehaviour<GameManager>.Instance.CONTINUE_MODE == true) {
            SingletonMonoBehaviour<PlaceManager>.Instance.ChangeLocal(null , 0,false);
        } else {
            SingletonMonoBehaviour<PlaceManager>.Instance.ChangeLocal(target , xpos, true);
        }
    }

}
