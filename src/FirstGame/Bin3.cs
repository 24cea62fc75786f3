/*
 * Sets up a KakudaiBase view that keys its particle MobObjectSimple to itself in Init and syncs
 * that particle's visibility whenever OnView runs.
 */
namespace FirstGame{
	using UnityEngine;

	public class Bin3 : KakudaiBase {

		public MobObjectSimple particleMob;
		
		public override void Init(){
			base.Init();
			kakudaiKeyInit = Utils.CreateFlagKey(this,"INIT");
			kakudaiKeyOnView = Utils.CreateFlagKey(this,"ONVIEW");
			// particleMob must be assigned in the Inspector, because Init dereferences it without
			// a null check.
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
			
			particleMob.SyncVisible();
		}

		protected override void OnViewOnlyOnce(){
			base.OnViewOnlyOnce();
		}
	}
}
