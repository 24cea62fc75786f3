/*
 * KakudaiBase subclass whose Init sets its INIT and ONVIEW flag keys after base.Init; the other
 * overrides only call the base, and OnView also logs.
 */
using UnityEngine;

namespace SecondGame
{
    public class Girl1 : KakudaiBase
	{

		 /// <summary>
		 /// Start and Update are empty Unity hooks.
		 /// </summary>
		 void Start () {

		}

		// Update is called once per frame
		void Update () {
		
		}

        // ゲーム開始時に呼び出される
		public override void Init() {
			base.Init();
			// Keys are made from this instance, so they are assigned only after base.Init has run.
			kakudaiKeyInit = Utils.CreateFlagKey( this , "INIT" ) ;
			kakudaiKeyOnView = Utils.CreateFlagKey( this , "ONVIEW" ) ;
		}
	
        // 初回のOnView前に呼び出される
	    public override void InitOnlyOnce() {
            base.InitOnlyOnce();
		}

		// 自エリアが表示されているとき呼び出される
		protected override void OnView(){
			Debug.Log( "::OnView()");
			base.OnView();
		}
		// 自エリアが表示されているとき、初回のみ呼び出される
		protected override void OnViewOnlyOnce(){
			base.OnViewOnlyOnce();
		}

	}
}
