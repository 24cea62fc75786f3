/*
 * Area of the park's second scene, reached from Scene1 through its right arrow and left through
 * the left arrow. noranekoMob is freed in a chain. The first click on click1 runs chat1 and arms
 * the nipper2 action. Using nipper2 fires the cage's break trigger, cageMob's callback starts
 * chat3, and chat3's callback adds neko1 and sets NEKO_JOIN, which Scene1 and Scene3 read. Once
 * USE_TABACO1 is set, each showing starts chat2, revealing click2, where bin1 gives bin3.
 */
using UnityEngine;
using System.Collections;

namespace FirstGame_Park_Scene2
{
	public class LocalMain : LocalBase
	{
		public ClickPoint click1 ;
		public ClickPoint click2 ;
		public ClickPoint click3 ;
		public MobObjectSimple noranekoMob ;
		public MobObjectAnime cageMob ;
		public MobObjectSimple cageBackMob ;
		public MobObjectSimple smokeMob ;

		ChatState chat1 ;
		ChatState chat2 ;
		ChatState chat3 ;
		ChatState chat4 ;

		/// <summary>
		/// Kept in a field because ClickFunc1 switches click1 to it after the first click.
		/// </summary>
		UseItemAction useAction ;


		/// <summary>
		/// clickFunc of click1's first state; after it runs, click1 accepts nipper2.
		/// </summary>
		public void ClickFunc1( ){

			Debug.Log( "ClickFunc1");
			click1.changeState(useAction);
		}
		public void ClickFunc2( ){
			Debug.Log( "ClickFunc2");
			smokeMob.VisibleOff() ;
			SingletonMonoBehaviour<ItemManager>.Instance.SetItemByIdWithNoMessage("bin3");
		}
		public void ClickFunc3( ){
			click2.VisibleOn () ;
		}
		/// <summary>
		/// Using nipper2 fires the cage's break trigger. The chain continues in CageAnimeEnd, which
		/// is passed to cageMob.SetKey.
		/// </summary>
		public void ClickFunc4( ){
			cageMob.SetTrigger("break");
		}
		public void CageAnimeEnd( ){
			SingletonMonoBehaviour<ChatManager>.Instance.StartChat(chat3);
		}
		/// <summary>
		/// chat3's callback. noranekoMob disappears, neko1 joins with true, and NEKO_JOIN enables
		/// Scene1's girl change and Scene3's click4.
		/// </summary>
		public void ChatFunc( ){
			noranekoMob.VisibleOff();
			SingletonMonoBehaviour<MemberManager>.Instance.SetMemberByID("neko1",true,string.Empty);
			SingletonMonoBehaviour<FlagManager>.Instance.SetSmallFlag("NEKO_JOIN",true);
		}
		public void ChatFunc2( ){
			click3.VisibleOff() ;
		}
		//初期化
		public override void Init()
		{
			base.Init();
			localKeyInit = Utils.CreateFlagKey(this,"INIT");
			localKeyOnView = Utils.CreateFlagKey(this,"ONVIEW");

			//チャット
			chat1 = new ChatState( this, "chat1" , null) ;
			chat2 = new ChatState( this, "chat2" , ClickFunc3) ;
			chat3 = new ChatState( this, "chat3" , ChatFunc) ;
			chat4 = new ChatState( this, "chat4" , ChatFunc2) ;

			//クリック
			useAction = new UseItemAction( new Hashtable() {
					{ "target" , click1 } ,
					{ "obj" , this } ,
					{ "idUseList" , new System.Collections.Generic.List<string>(){
							"nipper2"
						}
					} ,
					{"funcUse",ClickFunc4}
				}) ;
			click1.SetKey( this , new IClickState[]{
				new NormalAction(new Hashtable(){
					{"target",click1},
					{"obj",this},
						{"chatState",chat1},
						{"clickFunc" , ClickFunc1}
					}) ,
				useAction	
			});
			click2.SetKey( this , new IClickState[]{
				new UseItemAction( new Hashtable() {
					{ "target" , click2 } ,
					{ "obj" , this } ,
					{ "idUseList" , new System.Collections.Generic.List<string>(){
							"bin1"
						}
					} ,
					{"funcUse",ClickFunc2},
					{"useFlgKey" , "USE_BIN1_SMOKE" }
				} )
			} );
			click3.SetKey( this , new IClickState[]{
				new NormalAction(new Hashtable(){
					{"target",click3},
					{"obj",this},
					{"chatState",chat4}
				})
			});
			noranekoMob.SetKey( this );
			cageMob.SetKey( this ,CageAnimeEnd);
			cageBackMob.SetKey( this );
			smokeMob.SetKey( this );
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
			SingletonMonoBehaviour<PlaceManager>.Instance.SetLeftArrow(
				Util.ChangeAreaType.scene,
				"Scene1" ,
				-320
			) ;
			SingletonMonoBehaviour<PlaceManager>.Instance.CheckArrowsVisible();
			smokeMob.SyncVisible();
			// This check runs on every showing, so chat2 starts again each time the area is shown
			// while USE_TABACO1 holds.
			if( SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag("USE_TABACO1") ){
				SingletonMonoBehaviour<ChatManager>.Instance.StartChat(chat2);
			}

		}
		//表示された時、最初の１回
		protected override void OnViewOnlyOnce(){
			base.OnViewOnlyOnce() ;
		}

	}
}
