using UnityEngine;
using System.Collections;
using Util;

public class ChangeAreaAction : IClickState {

  string key;

    ChangeAreaType type;
    string next;
    float xPos;
    string sound;

    /// <summary>
    /// "type" must be a boxed ChangeAreaType (or int) and "xPos" a boxed float, or the unboxing
    /// throws. next and sound may be null.
    /// </summary>
    public ChangeAreaAction(Hashtable parameters){
        next=(string)parameters["next"];
        sound=(string)parameters["sound"];
        type=(ChangeAreaType)(int)parameters["type"];
        xPos=(float)parameters["xPos"];
        key="_ChangeArea";
    }

    public void OnClick(){
        Debug.Log("ChangeAreaAction::OnClick()");
        // Ignored while area changes are locked, for example while a Dialog is open.
        if(PlaceManager.Instance.areaLockFlg) return;

        if(sound!=null)SoundManager.Instance.PlaySe(sound,-1);

        switch (type){
            case ChangeAreaType.place:
            PlaceManager.Instance.ChangePlace(next,xPos);
            break;
            case ChangeAreaType.scene:
            PlaceManager.Instance.ChangeScene(next,xPos);
            break;
            case ChangeAreaType.local:
            PlaceManager.Instance.ChangeLocal(next,xPos,false);
            break;
        }
    }
    /// <summary>
    /// Using an item here acts as a plain click and reports true.
    /// </summary>
    public bool OnItemUse(SimpleInfo info){
        OnClick();
        return true;
    }

    /// <summary>
    /// The key stays fixed; the state index is not appended.
    /// </summary>
    public void ModKey(int num){
    }


}
