/*
 * Sets up the area reached from Local2, driven by a three-step item chain on its click points.
 * Using tabaco1 on click1 removes that item and reveals click3. Using bin3 on click3 shows the
 * fire and smoke, calls AreaLockTime(4) and reveals click2. Taking tabaco2 from click2 hides the
 * fire and tabaco and reveals click4. The actions carry USE_TABACO1, USE_BIN3 and GET_TABACO2,
 * which Local2 and Scene2 read.
 */
using UnityEngine;
using System.Collections;

namespace FirstGame_Park_Scene1
{
	public class Local2_1 : LocalBase
	{
		public ClickPoint click1 ;
		public ClickPoint click2 ;
		public ClickPoint click3 ;
		public ClickPoint click4 ;
		public MobObjectSimple tabacoMob ;
		public MobObjectSimple fireMob ;
		public MobObjectSimple smokeMob ;
		public MobObjectSimple smokeMob_S2LM ;


		public void func( ){

		}
		public void ClickFunc1( ){
			// tabaco1 is taken out through the forced removal call inside the use callback, then
			// the placed tabaco, click3 and smokeMob_S2LM appear.
			SingletonMonoBehaviour<ItemManager>.Instance.RemoveItemIconById_Force("tabaco1");
			tabacoMob.VisibleOn();
			click3.VisibleOn();
			smokeMob_S2LM.VisibleOn();
		}
		public void ClickFunc2( ){
			// Taking tabaco2 ends the chain: the fire and the placed tabaco vanish and click4
			// appears.
			fireMob.VisibleOff();
			tabacoMob.VisibleOff();
			click4.VisibleOn();
		}
		/// <summary>
		/// funcUse of the bin3 action; click2, which gives tabaco2, is revealed only here.
		/// </summary>
		public void ClickFunc3( ){
			fireMob.VisibleOn();
			click2.VisibleOn();
			smokeMob.VisibleOn();
			SingletonMonoBehaviour<PlaceManager>.Instance.AreaLockTime(4);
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
							"tabaco1"
						}
					} ,
					{ "funcUse",ClickFunc1 },
					{"useFlgKey" , "USE_TABACO1" }
				} )
			});
			click2.SetKey( this , new IClickState[]{
					new GetItemAction( new Hashtable() {
						{"target" , click2} ,
						{"obj",this} ,
						{"itemID","tabaco2"},
						{"clickFunc",ClickFunc2},
						{"getFlgKey","GET_TABACO2"}
					})
			});
			click3.SetKey( this , new IClickState[]{
				new UseItemAction(new Hashtable(){
					{"target",click3},
					{"obj",this},
					{"idUseList",new System.Collections.Generic.List<string>(){
							"bin3"
						}
					},
					{"funcUse",ClickFunc3},
					{"useFlgKey" , "USE_BIN3"}
				})
			} );
			// click4 has only a plain NormalAction with no chat or callback.
			click4.SetKey( this , new IClickState[]{
				new NormalAction(new Hashtable(){
					{"target",click4},
					{"obj",this}
				})
			});
			tabacoMob.SetKey( this );
			fireMob.SetKey( this );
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
			// Fire and smoke are resynced on every showing, since ClickFunc3 turns them on.
			fireMob.SyncVisible();
			smokeMob.SyncVisible();

			// The return arrow goes back to Local2.
			SingletonMonoBehaviour<PlaceManager>.Instance.SetReturnArrow(
				Util.ChangeAreaType.local,
				"Local2" ,
				0
			) ;	
			SingletonMonoBehaviour<PlaceManager>.Instance.CheckArrowsVisible();

		}
		//表示された時、最初の１回
		protected override void OnViewOnlyOnce(){
			base.OnViewOnlyOnce() ;
		}

	}
}
