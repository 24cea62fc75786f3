/*
 * Sets up Local2, the second sub-area of the first park scene. Here bin2 is used, tabaco1 is
 * picked up, and click3 leads on to Local2_1. Using bin2 runs ClickFunc1, which changes the
 * background image, shows the particles, reveals the way to Local2_1 and gives bin1. OnView
 * rebuilds mob visibility from flags that Local2_1's actions carry: USE_BIN3, USE_TABACO1 and
 * GET_TABACO2.
 */
using UnityEngine;
using System.Collections;

namespace FirstGame_Park_Scene1
{
	public class Local2 : LocalBase
	{
		public ClickPoint click1 ;
		public ClickPoint click2 ;
		public ClickPoint click3 ;
		public MobObjectSimple tabacoMob ;
		public MobObjectSimple tabacoMob2 ;
		public MobObjectAnime haikeiMob ;
		public MobObjectSimple kinokoParticleMob ;
		public MobObjectSimple smokeMob ;
		

		public void func( ){

			Debug.Log( " LocalMain::func ");
		}
		/// <summary>
		/// funcUse of the bin2 action. That action names USE_BIN2 as its flag key, and this scene's
		/// LocalMain reads USE_BIN2 to show its particleMob.
		/// </summary>
		public void ClickFunc1( ){
			Debug.Log( "ClickFunc1" );
			haikeiMob.SetTrigger("changeImage");
			kinokoParticleMob.VisibleOn();
			click3.VisibleOn();
			SingletonMonoBehaviour<ItemManager>.Instance.SetItemByIdWithNoMessage("bin1");
		}
		public void ClickFunc2( ){
			if( !SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag("TUTORIAL_KIRIKAE") ){
				SingletonMonoBehaviour<ItemManager>.Instance.tutorialModeKirikae = true ;
			}
		}
		//初期化
		public override void Init()
		{
			base.Init();
			localKeyInit = Utils.CreateFlagKey(this,"INIT");
			localKeyOnView = Utils.CreateFlagKey(this,"ONVIEW");
			//クリック
			click1.SetKey( this , new IClickState[]{
				new UseItemAction( new Hashtable() {
					{ "target" , click1 } ,
					{ "obj" , this } ,
					{ "idUseList" , new System.Collections.Generic.List<string>(){
							"bin2"
						}
					} ,
					{"funcUse",ClickFunc1},
					{"useFlgKey" , "USE_BIN2" }
				} )
			} );
			// The tabaco1 pickup carries GET_TABACCO. Local1 and LocalMain both need this flag,
			// together with USE_KAKUZAI, before girlMob appears.
			click2.SetKey( this , new IClickState[]{
				new GetItemAction(new Hashtable() {
					{ "target",click2 } ,
					{ "obj", this } ,
					{ "itemID","tabaco1" } ,
					{ "mobmc" , tabacoMob } ,
					{ "getFlgKey" , "GET_TABACCO" }  ,
					{"clickFunc" , ClickFunc2}
				}) 
			}) ;
			// Only ClickFunc1 shows click3 in this class; clicking it moves to the local area
			// Local2_1.
			click3.SetKey( this , new IClickState[]{
				new ChangeAreaAction(new Hashtable(){
					{"type",Util.ChangeAreaType.local},
					{"next","Local2_1"},
					{"xPos" , 0f}
				})
			} );
			tabacoMob.SetKey( this );
			tabacoMob2.SetKey( this );
			// null here means no callback. cageMob and kinokoMob in the other scenes pass one in
			// this position.
			haikeiMob.SetKey( this, null );
			kinokoParticleMob.SetKey( this );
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
			kinokoParticleMob.SyncVisible();

			// USE_BIN3 is the key of Local2_1's bin3 use action.
			if( SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag("USE_BIN3") ){
				smokeMob.VisibleOn();
			}
			// GET_TABACO2 is checked first, so once tabaco2 is taken in Local2_1, tabacoMob2 stays
			// hidden even though USE_TABACO1 is also true. With only USE_TABACO1 set, it shows.
			if( SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag("GET_TABACO2") ){
				tabacoMob2.VisibleOff();
			}else if( SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag("USE_TABACO1") ){
				tabacoMob2.VisibleOn();
			}
			SingletonMonoBehaviour<PlaceManager>.Instance.SetReturnArrow(
				Util.ChangeAreaType.local,
				"Main" ,
				320
			) ;	
			SingletonMonoBehaviour<PlaceManager>.Instance.CheckArrowsVisible();

		}
		//表示された時、最初の１回
		protected override void OnViewOnlyOnce(){
			base.OnViewOnlyOnce() ;
		}

	}
}
