/*
 * Shows or hides an arrow object, allowing it to appear only after SetState supplies a
 * ChangeAreaAction, and passes clicks on to that action.
 */
using UnityEngine;
using TouchScript.Gestures;

public class MoveArrow : MonoBehaviour {
	public GameObject arrow;
	bool enable;
	ChangeAreaAction state;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void ShowArrow() {
		// InitArrow clears this flag, so ShowArrow does nothing until SetState runs again.
		if (enable) {
			arrow.SetActive (true);
		}
	}

	public void HideArrow() {
		arrow.SetActive (false);
	}

	public void InitArrow() {
		enable = false;
		HideArrow ();
	}

	public void SetState(ChangeAreaAction arg){

		enable = true;
		state = arg;
	}

	public void OnPointerClick(){
		Debug.Log (">>>>>>>>> Arrow::OnPointerClick()");
		// Expects SetState to have been called first so that state is assigned.
		state.OnClick ();
	}
}
