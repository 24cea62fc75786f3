/*
 * A side area of the crash scene with one click point. Init gives click1 a single NormalAction
 * whose Hashtable carries the small flag key GIRL_SIGN_CLICKED. LocalMain in the same namespace
 * reads that flag in OnView to reveal the girl. OnView points the return arrow at the local area
 * Main at x -140 and then refreshes arrow visibility.
 */
using UnityEngine;
using System.Collections;

namespace SecondGame_Crash_Scene1 {
    public class Local1 : LocalBase {
        public ClickPoint click1;

        public override void Init()
        { 
            base.Init();
            localKeyInit = Utils.CreateFlagKey ( this , "INIT" );
            localKeyOnView = Utils.CreateFlagKey ( this , "ONVIEW" );

            Hashtable ht1 = new Hashtable();
            ht1.Add ( "target" , click1 );
            ht1.Add ( "obj" , this );
            ht1.Add ( "clickFlgKey" , "GIRL_SIGN_CLICKED" );

            click1.SetKey ( this , new IClickState[]{ 
                new NormalAction ( ht1 )
            });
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
            PlaceManager.Instance.SetReturnArrow( Util.ChangeAreaType.local , "Main" , -140f );
            PlaceManager.Instance.CheckArrowsVisible();
        }

        protected override void OnViewOnlyOnce()
        {
            base.OnViewOnlyOnce();
        }
        
    }
}
