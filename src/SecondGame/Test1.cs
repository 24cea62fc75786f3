/*
 * A KakudaiBase whose click point hands out the item kinoko1 and swaps two mob objects. Init
 * builds a Hashtable for a GetItemAction on click1, carrying the target, this owner, the item id
 * and ClickFunc1. It then registers tachiMob and tachiKinokoMob with this owner. The remaining
 * overrides only call the base.
 */
using UnityEngine;
using System.Collections;

namespace SecondGame 
{
    public class Test1 : KakudaiBase {

        public MobObjectSimple tachiMob;
        public MobObjectSimple tachiKinokoMob;
        public ClickPoint click1;
        private ChatState chat1;

        /// <summary>
        /// Hides tachiKinokoMob and shows tachiMob, so the two act as a before-and-after pair. It
        /// is passed to the GetItemAction below as its clickFunc.
        /// </summary>
        public void ClickFunc1()
        {
            tachiKinokoMob.VisibleOff();
            tachiMob.VisibleOn();
        }

        public override void Init()
        { 
            base.Init();
            kakudaiKeyInit = Utils.CreateFlagKey ( this , "INIT" );
            kakudaiKeyOnView = Utils.CreateFlagKey ( this , "ONVIEW" );
            // メンバを追加
            Hashtable ht = new Hashtable();
            ht.Add ( "target" , click1 );
            ht.Add ( "obj" , this );
            ht.Add( "itemID" , "kinoko1" );
            ht.Add ( "clickFunc" , ClickFunc1 );
            click1.SetKey ( this , new IClickState[]{ 
                new GetItemAction ( ht )
            });
            
            tachiMob.SetKey ( this );
            tachiKinokoMob.SetKey ( this );
        }
        
        public override void InitOnlyOnce() {
            base.InitOnlyOnce();
        }
        

        // Update is called once per frame
        void Update () {
          
        }


        protected override void OnView()
        {
            base.OnView();
        }

        protected override void OnViewOnlyOnce()
        {
            base.OnViewOnlyOnce();
        }
        
    }
}
