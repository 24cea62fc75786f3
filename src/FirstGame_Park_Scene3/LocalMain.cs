/*
 * Third area of the park, holding kinokoMob, its item puzzles and the exit. Using kakuzai1 on
 * click1 animates kinokoMob, shows particles and reveals click3, where bin1 gives bin2; click2
 * gives nipper1. After NEKO_JOIN, click4 starts chat1 and is keyed to KINOKO_ODOSHI, and a later
 * HatugenFunc call fires kinokoMob's small trigger once. KinokoMobCallback, given to kinokoMob,
 * switches click4 to state4_2 and starts chat2. area1 opens a dialog whose exitFunc fades to black
 * and loads Novel2.
 */
using UnityEngine;
using System.Collections;

namespace FirstGame_Park_Scene3
{
	public class LocalMain : LocalBase
	{
		public ClickPoint click1 ;
		public ClickPoint click2 ;
		public ClickPoint click3 ;
		public ClickPoint click4 ;
		public ClickPoint area1 ;
		public MobObjectAnime kinokoMob ;
		public MobObjectSimple kinokoParticleMob ;
		public MobObjectSimple nipperMob ;
		public Dialog exitDialog ;
		ChatState chat1 ;
		ChatState chat2 ;
		NormalAction state4_2 ;
		NormalAction state4_3 ;


		/// <summary>
		/// funcUse of the kakuzai1 action, which also plays punch1 and carries USE_KAKUZAI, the
		/// flag Scene1 pairs with GET_TABACCO.
		/// </summary>
		public void ClickFunc1( ){
			Debug.Log( "ClickFunc1");
			kinokoMob.SetTrigger("useKakuzai");
			kinokoParticleMob.VisibleOn();
			click3.VisibleOn() ;
		}
		public void ClickFunc2( ){
			Debug.Log( "ClickFunc2");
			if( !SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag("TUTORIAL_KIRIKAE") ){
				SingletonMonoBehaviour<ItemManager>.Instance.tutorialModeKirikae = true ;
			}
		}
		/// <summary>
		/// Using bin1 here gives bin2, which Local2's click1 accepts.
		/// </summary>
		public void ClickFunc3( ){
			Debug.Log( "ClickFunc3");
			SingletonMonoBehaviour<ItemManager>.Instance.SetItemByIdWithNoMessage("bin2");
			kinokoParticleMob.VisibleOff();
		}
		/// <summary>
		/// chat1's callback; it only turns on the Hatugen tutorial.
		/// </summary>
		public void ClickFunc4( ){
			SingletonMonoBehaviour<TutorialManager>.Instance.HatugenTutorialOn();

		}
		/// <summary>
		/// area1 is shown only while TEST1_KINOKO_PINCH holds; its click opens exitDialog.
		/// </summary>
		public void ClickFunc5( ){
			exitDialog.VisibleOn() ;
		}
		public void ClickFunc6( ){

		}
		public void exitFunc(){
			// Fades out over 2 and loads Novel2 only when the fade ends, through OnCompleteFadeOut_Exit.
			SingletonMonoBehaviour<TransitionManager>.Instance.FadeOut(2f,OnCompleteFadeOut_Exit,"type1","black");

		}
		public void OnCompleteFadeOut_Exit(){
			SingletonMonoBehaviour<GameManager>.Instance.NextScene("Novel2");
		}
		/// <summary>
		/// Passed to kinokoMob.SetKey as its callback; state4_2 is the second entry of click4's
		/// state list.
		/// </summary>
		public void KinokoMobCallback(){
			click4.changeState(state4_2);
			SingletonMonoBehaviour<ChatManager>.Instance.StartChat(chat2);
		}
		//初期化
		public override void Init()
		{
			base.Init();
			localKeyInit = Utils.CreateFlagKey(this,"INIT");
			localKeyOnView = Utils.CreateFlagKey(this,"ONVIEW");

			//チャット
			// chat1 ends by turning on the speaking tutorial, leading into HatugenFunc.
			chat1 = new ChatState( this, "chat1" , ClickFunc4) ;
			chat2 = new ChatState( this, "chat2" , null) ;

			//クリック
			click1.SetKey( this , new IClickState[]{
				new UseItemAction(new Hashtable(){
						{"target",click1},
						{"obj",this},
						{"idUseList",new System.Collections.Generic.List<string>(){
							"kakuzai1"
						}},
						{"soundUse", "punch1"},
						{"funcUse",ClickFunc1},
						{"useFlgKey","USE_KAKUZAI"}
					}) 
			});
			click2.SetKey( this , new IClickState[]{
					new GetItemAction( new Hashtable() {
						{"target" , click2} ,
						{"obj",this} ,
						{"itemID","nipper1"},
						{"mobmc" , nipperMob} ,
						{"clickFunc" , ClickFunc2}
					})
			});
			click3.SetKey( this , new IClickState[]{
				new UseItemAction(new Hashtable(){
						{"target",click3},
						{"obj",this},
						{"idUseList",new System.Collections.Generic.List<string>(){
							"bin1"
						}},
						{"funcUse",ClickFunc3}
					}) 
			});
			state4_2 = new NormalAction(new Hashtable(){
					{"target",click4},
					{"obj",this},
				}) ;
			state4_3 = new NormalAction(new Hashtable(){
					{"target",click4},
					{"obj",this},
				}) ;
			// click4's first state starts chat1 and names KINOKO_ODOSHI, the flag HatugenFunc
			// checks.
			click4.SetKey( this , 
				new IClickState[]{
					new NormalAction(new Hashtable(){
						{"target",click4},
						{"obj",this},
						{"chatState",chat1},
						{"clickFlgKey","KINOKO_ODOSHI"}
					}) ,
					state4_2,
				}
			);
			area1.SetKey( this ,
				new IClickState[]{
					new NormalAction(new Hashtable(){
						{"target",area1},
						{"obj",this},
						{"clickFunc",ClickFunc5},
					})
				}
			);
			kinokoMob.SetKey( this,KinokoMobCallback );
			kinokoParticleMob.SetKey( this );
			nipperMob.SetKey( this );
			// The dialog text asks whether to leave the park, with exitFunc as its callback.
			exitDialog.SetKey( this , "公園を出ますか？" , exitFunc ) ;
		}

		//最初の１回
		public override void InitOnlyOnce()
		{
			base.InitOnlyOnce();
		}

		// Update is called once per frame
		void Update () {
		
		}
		//表示された時
		protected override void OnView(){
			Debug.Log(  "LocalMain::OnView()");

			base.OnView() ;
			kinokoParticleMob.SyncVisible() ;
			SingletonMonoBehaviour<PlaceManager>.Instance.SetRightArrow(
				Util.ChangeAreaType.scene,
				"Scene1" ,
				320 
			) ;
			SingletonMonoBehaviour<PlaceManager>.Instance.CheckArrowsVisible();
			if( SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag("TEST1_KINOKO_PINCH") ){

				area1.VisibleOn() ;
			}
			// click4 appears only after NEKO_JOIN, set when neko1 joins in Scene2.
			if( SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag("NEKO_JOIN") ){
				click4.VisibleOn() ;
			}
		}
		//表示された時、最初の１回
		protected override void OnViewOnlyOnce(){
			base.OnViewOnlyOnce() ;
		}
		/// <summary>
		/// Two flags make this one-shot. After KINOKO_ODOSHI is set, the first call fires the small
		/// trigger and sets KINOKO_ODOSHI_END, and later calls return at once. Before
		/// KINOKO_ODOSHI, nothing runs beyond the base call.
		/// </summary>
		public override void HatugenFunc( string arg ){
			base.HatugenFunc(arg) ;
			if( SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag("KINOKO_ODOSHI_END") ){
				return;
			}else if( SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag("KINOKO_ODOSHI")  ){
				kinokoMob.SetTrigger("small");
				SingletonMonoBehaviour<FlagManager>.Instance.SetSmallFlag("KINOKO_ODOSHI_END",true);
			}
		}
	}
}
