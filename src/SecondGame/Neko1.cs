/*
 * A KakudaiBase that only gives itself INIT and ONVIEW flag keys, built by Utils.CreateFlagKey
 * from this object. Every other override just calls the base, and OnView logs a line first. Start
 * and Update are empty.
 */
using UnityEngine;

namespace SecondGame {
    public class Neko1 : KakudaiBase {
        // Use this for initialization
        void Start () {
        }

        // Update is called once per frame
        void Update () {
           
        }

        public override void Init()
        { 
            base.Init();
            kakudaiKeyInit = Utils.CreateFlagKey ( this , "INIT" );
            kakudaiKeyOnView = Utils.CreateFlagKey ( this , "ONVIEW" );
        }
        
        public override void InitOnlyOnce() {
            base.InitOnlyOnce();
        }
        

        protected override void OnView()
        {
            Debug.Log ( "::OnView()");
            base.OnView();
        }

        protected override void OnViewOnlyOnce()
        {
            base.OnViewOnlyOnce();
        }
        
    }
}
