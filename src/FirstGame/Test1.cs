/*
 * Controls a view with two alternative MobObjectSimple figures and one click point. Init builds a
 * chat state and a NormalAction for click1 that carries the TEST1_KINOKO_PINCH click flag key.
 * OnView turns off the member-view tutorial.
 */
namespace FirstGame{
		using UnityEngine;
		using System.Collections;
		
		public class Test1: KakudaiBase {
				public MobObjectSimple tachiMob;
			public MobObjectSimple tachiKinokoMob;
				public ClickPoint click1;
		private ChatState chat1;

		public override void Init(){
		base.Init();
		kakudaiKeyInit = Utils.CreateFlagKey(this,"INIT");
		kakudaiKeyOnView = Utils.CreateFlagKey(this,"ONVIEW");

		chat1 = new ChatState(this,"chat1",null);

		click1.SetKey(this,new IClickState[]{new NormalAction(new Hashtable{
			{"target",click1}
			,{"obj",this}
			,{"chatState",chat1}
			,{"clickFlgKey","TEST1_KINOKO_PINCH"}
		})});
			tachiMob.SetKey(this);
		tachiKinokoMob.SetKey(this);
		}

		public override void InitOnlyOnce(){
		base.InitOnlyOnce();
		}

		// Update is called once per frame
		void Update () {}

		protected override void OnView(){
		Debug.Log("Kaban::OnView()");
		base.OnView();

				SingletonMonoBehaviour<TutorialManager>.Instance.MemberViewTutorialOff();

				// This is checked on every OnView, so the swap to tachiKinokoMob and the reveal of
				// click1 happen on the first view after KINOKO_ODOSHI_END is set. Nothing here
				// switches them back while the flag is false.
				if(SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag("KINOKO_ODOSHI_END")){
						tachiMob.VisibleOff();
						tachiKinokoMob.VisibleOn();
					click1.VisibleOn();
			}
		}

		protected override void OnViewOnlyOnce(){
		base.OnViewOnlyOnce();
		}
		}
}
