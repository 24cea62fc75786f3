/*
 * Sets up Local1, a sub-area of the first park scene, with three click points, three chats and
 * three mobs. click1 and click3 each get two states. OnView moves them to their second state from
 * story flags set in other areas. GET_TABACCO with USE_KAKUZAI moves click1 to the tabaco1 use
 * action, and NEKO_JOIN moves click3 to state3_1. state1_1 passes chat2 as its chatStateUse, and
 * chat2's callback ClickFunc1 hands over bin1 and reveals click3.
 */
using UnityEngine;
using System.Collections;

namespace FirstGame_Park_Scene1
{
	public class Local1 : LocalBase
	{
		public ClickPoint click1 ;
		public ClickPoint click2 ;
		public ClickPoint click3 ;
		public MobObjectSimple kakuzaiMob ;
		public MobObjectSimple girlMob ;		
		public MobObjectSimple girlMob2 ;		
		

		ChatState chat1 ;
		ChatState chat2 ;
		ChatState chat3 ;
		NormalAction state1_1 ;
		NormalAction state3_1 ;

		public void func( ){

			Debug.Log( " LocalMain::func ");
		}
		/// <summary>
		/// Callback of chat2. bin1 is added through the no-message call and a chat line of its own
		/// follows. click3 is shown, and this is the only call in this class that shows it.
		/// </summary>
		public void ClickFunc1( ){
			Debug.Log( "ClickFunc1" );
			SingletonMonoBehaviour<ItemManager>.Instance.SetItemByIdWithNoMessage("bin1");
			SingletonMonoBehaviour<ChatManager>.Instance.ExecuteChatString("空のビンを手に入れた");
			click3.VisibleOn ();
		}

		/// <summary>
		/// clickFunc of the kakuzai1 pickup. It sets ItemManager's tutorialModeKirikae only while
		/// the TUTORIAL_KIRIKAE flag is still false.
		/// </summary>
		public void ClickFunc2( ){
			Debug.Log( " ClickFunc2" );
			if( !SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag("TUTORIAL_KIRIKAE") ){
				SingletonMonoBehaviour<ItemManager>.Instance.tutorialModeKirikae = true ;
			}
		}
		/// <summary>
		/// clickFunc of state3_1. It hides click3 again after that state is clicked.
		/// </summary>
		public void ClickFunc3( ){
			Debug.Log( " ClickFunc3" );
			click3.VisibleOff ();
		}
		//初期化
		public override void Init()
		{
			base.Init();
			// Per-object flag keys are built from this instance with the INIT and ONVIEW suffixes
			// and stored in fields inherited from LocalBase.
			localKeyInit = Utils.CreateFlagKey(this,"INIT");
			localKeyOnView = Utils.CreateFlagKey(this,"ONVIEW");

			//チャット
			chat1 = new ChatState( this, "chat1" , null) ;
			chat2 = new ChatState( this, "chat2" , ClickFunc1) ;
			chat3 = new ChatState( this, "chat3" , null) ;


			//クリック
			state1_1 = new UseItemAction(new Hashtable(){
					{"target",click1},
					{"obj",this},
					{"chatState",chat1},
					{"chatStateUse",chat2},
					{"idUseList",new System.Collections.Generic.List<string>(){"tabaco1"}}
					}) ;
			click1.SetKey( this , new IClickState[]{
				new NormalAction(new Hashtable(){
					{"target",click1},
					{"obj",this},
				}) ,
				state1_1
			} );
			click2.SetKey( this , new IClickState[]{
				new GetItemAction(new Hashtable(){
					{"target",click2},
					{"obj",this},
					{"itemID","kakuzai1"},
					{"mobmc" , kakuzaiMob},
					{"clickFunc" , ClickFunc2}
				})
			});
			// state3_1 names GIRL_CRY as its clickFlgKey. OnView checks that same flag first, and
			// when it holds, every other branch is skipped.
			state3_1 = new NormalAction(new Hashtable(){
				{"target",click3},
				{"obj",this},
				{"chatState",chat3},
				{"clickFunc",ClickFunc3},
				{"clickFlgKey","GIRL_CRY"},
			}) ;
			click3.SetKey( this , new IClickState[]{
				new NormalAction(new Hashtable(){
					{"target",click3},
					{"obj",this},
				}) ,
				state3_1
			} );
			kakuzaiMob.SetKey( this );
			girlMob.SetKey( this );
			girlMob2.SetKey( this );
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
			SingletonMonoBehaviour<PlaceManager>.Instance.SetReturnArrow(
				Util.ChangeAreaType.local,
				"Main" ,
				0
			) ;	
			SingletonMonoBehaviour<PlaceManager>.Instance.CheckArrowsVisible();
			// Branch order matters: GIRL_CRY beats NEKO_JOIN, which beats the tabacco pair, and
			// the GIRL_CRY branch changes nothing. Example: with NEKO_JOIN and both pair flags
			// true, only the second branch runs. It swaps girlMob for girlMob2 and switches click3
			// to state3_1.
			if( SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag("GIRL_CRY") ){
			}else if( SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag("NEKO_JOIN") ){
				girlMob.VisibleOff();
				girlMob2.VisibleOn();
				click3.changeState(state3_1);
			}else if( 
						SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag("GET_TABACCO")
						&&	SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag("USE_KAKUZAI")
				){
				girlMob.VisibleOn();
				click1.changeState(state1_1);
			}
		}
		//表示された時、最初の１回
		protected override void OnViewOnlyOnce(){
			base.OnViewOnlyOnce() ;
		}

	}
}
