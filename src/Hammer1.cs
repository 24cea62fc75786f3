/*
 * Sets up a KakudaiBase view with no scene objects: Init creates the INIT and ONVIEW flag keys
 * after base initialization, and the remaining overrides log or defer to the base.
 */
using UnityEngine;

public class Hammer1 : KakudaiBase {

	public override void Init(){
	    base.Init();
	    kakudaiKeyInit = Utils.CreateFlagKey(this,"INIT");
	    kakudaiKeyOnView = Utils.CreateFlagKey(this,"ONVIEW");
	}

	public override void InitOnlyOnce(){
	    base.InitOnlyOnce();
	}
	
	// Update is called once per frame
	void Update () {}

	protected override void OnView(){
	    Debug.Log("Kaban::OnView()");
	    base.OnView();
	}

	protected override void OnViewOnlyOnce(){
		base.OnViewOnlyOnce();
	}
}
