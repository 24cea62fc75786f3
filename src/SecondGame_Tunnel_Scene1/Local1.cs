/*
 * A side area of the tunnel with no click points of its own. Init only sets its INIT and ONVIEW
 * flag keys. OnView points the return arrow at the local area Main at x -320 and then refreshes
 * arrow visibility.
 */
using UnityEngine;

namespace SecondGame_Tunnel_Scene1 {
    public class Local1 : LocalBase {

        public override void Init()
        {
            base.Init();
            localKeyInit = Utils.CreateFlagKey ( this , "INIT" );
            localKeyOnView = Utils.CreateFlagKey ( this , "ONVIEW" );
        }
        
        public override void InitOnlyOnce() {
            base.InitOnlyOnce();
        }
        

        // Update is called once per frame
        void Update () {
         
        }

        protected override void OnView()
        {
            Debug.Log ( "LocalMain::OnView()");
            base.OnView();
            PlaceManager.Instance.SetReturnArrow( Util.ChangeAreaType.local , "Main" , -320f );
            PlaceManager.Instance.CheckArrowsVisible();
        }

        protected override void OnViewOnlyOnce()
        {
            base.OnViewOnlyOnce();
        }
        
    }
}
