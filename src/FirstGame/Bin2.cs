/*
 * Sets up a KakudaiBase view that owns one particle MobObjectSimple: Init keys the particle to
 * this view, and OnView re-syncs its visibility after the base view handling.
 */
namespace FirstGame{
	using UnityEngine;

	public class Bin2 : KakudaiBase {

		public MobObjectSimple particleMob;
		
		public override void Init(){
			Debug.Log("-----------------");
			Debug.Log("----------------- Bin2 Init");
			Debug.Log("-----------------");

			base.Init();
			kakudaiKeyInit = Utils.CreateFlagKey(this,"INIT");
			kakudaiKeyOnView = Utils.CreateFlagKey(this,"ONVIEW");
			particleMob.SetKey(this);
		}

		public override void InitOnlyOnce(){
			base.InitOnlyOnce();
		}
		
		// Update is called once per frame
		void Update () {}

		protected override void OnView(){
			Debug.Log("Bin2::OnView()");
			base.OnView();
			
			// This runs on every OnView call rather than in OnViewOnlyOnce, so visibility is
			// re-synced each time.
			particleMob.SyncVisible();
		}

		protected override void OnViewOnlyOnce(){
			base.OnViewOnlyOnce();
		}
	}
}
