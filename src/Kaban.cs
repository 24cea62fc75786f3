/*
 * Drives a two-step interaction on click1, backed by an animated bag mob. Init builds two
 * NormalAction states and registers both with the click point. The first state runs ClickFunc1,
 * which triggers the open animation and moves click1 to the second state. The second state shows
 * another message and a chat whose callback, func, sets the KABAN_CHECK small flag.
 */
using UnityEngine;
using System.Collections;

public class Kaban : KakudaiBase {
	public ClickPoint click1;
	public MobObjectAnime kabanMob;
	
	NormalAction state1;
	NormalAction state2;

	public void func(){
		Debug.Log(" ::func ");
		SingletonMonoBehaviour<FlagManager>.Instance.SetSmallFlag("KABAN_CHECK",true);
	}
	  
	public void ClickFunc1(){
	    Debug.Log(" ClickFunc2");
	    kabanMob.SetTrigger("open");
	    // state2 is assigned in Init, so this must not run before Init, or changeState receives
	    // null.
	    click1.changeState(state2);
	}

	public override void Init(){
	    base.Init();
	    kakudaiKeyInit = Utils.CreateFlagKey(this,"INIT");
	    kakudaiKeyOnView = Utils.CreateFlagKey(this,"ONVIEW");
	    
	    kabanMob.SetKey(this);
	    
	    state1 = new NormalAction(new Hashtable{
	      {"target",click1}
	      ,{"obj",this}
	      ,{"message","kaban da"}
	      ,{"clickFunc",new System.Action(ClickFunc1)}
	    });
	    
	    state2 = new NormalAction(new Hashtable{
	      {"target",click1}
	      ,{"obj",this}
	      ,{"message","meibo ga nai"}
	      ,{"chatState",new ChatState(this,"chat1", new System.Action(func))}
	    });

	    // Both states are registered with state1 first; the move to state2 is made explicitly by
	    // ClickFunc1.
	    click1.SetKey(this,new IClickState[]{state1,state2});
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
