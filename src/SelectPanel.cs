/*
 * Lets the player pick one of two episodes. Each button fades the screen out to black, then loads
 * its scene. The second button is shown only when the big flag "EP_SECOND" is set.
 */
using UnityEngine.UI;
using UnityEngine;

public class SelectPanel : MonoBehaviour {

  [SerializeField] Transform firstButton;
  [SerializeField] Transform secondButton;

	void Start () {

		// Checked once in Start, so a flag set later does not show the button while this panel
		// lives.
		if(SingletonMonoBehaviour<FlagManager>.Instance.GetBigFlag("EP_SECOND")){
			secondButton.gameObject.SetActive(true);
		}else{
			secondButton.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void OnClickReturn(){
		this.gameObject.SetActive(false);
	}
	
	public void OnClickFirst(){
		Debug.Log("OnClickFirst");
		SingletonMonoBehaviour<TransitionManager>.Instance.FadeOut(2, OnCompleteFadeOut_First , "type1" , "black");
	}

	public void OnClickSecond(){
		Debug.Log("OnClickSecond");
		SingletonMonoBehaviour<TransitionManager>.Instance.FadeOut(2 , OnCompleteFadeOut_Second , "type1" , "black");
	}

	public void OnCompleteFadeOut_First() {
		SingletonMonoBehaviour<GameManager>.Instance.NextScene("NovelTest");
	}

	public void OnCompleteFadeOut_Second() {
		SingletonMonoBehaviour<GameManager>.Instance.NextScene("Novel2");
	}


}
