/*
 * Keeps its GameObject across scene loads when the inspector flag is set.
 */
using UnityEngine;

namespace Util{
public class DontDestory : MonoBehaviour {
    [SerializeField]
    bool dontDestoryOnLoad;

    void Awake () {
        if(dontDestoryOnLoad){
            //シーン遷移で破棄されないようにする
            DontDestroyOnLoad (gameObject);
        }
    }
}
}
