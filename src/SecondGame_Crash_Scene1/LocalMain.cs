/*
 * Runs the crash scene's main area as a short branching sequence. On the first view, chat1 starts
 * and footstep2 plays. click1 leads to the local area Local1, whose click action carries the flag
 * key GIRL_SIGN_CLICKED. Once that flag is set, OnView shows girlMob and click2 and hides click1.
 * Clicking click2 uses chat2, whose callback opens a two-choice panel, and each choice's chat ends
 * in a three-second fade and a novel ending scene.
 */
using UnityEngine;
using System.Collections;

namespace SecondGame_Crash_Scene1 {
    public class LocalMain : LocalBase {
        public ClickPoint click1;
        public ClickPoint click2;
        public MobObjectSimple girlMob;
        public MobObjectSimple nekoMob;
        public SelectPanel2taku select2taku;

        // 非表示になることで新たなクリックポイントが現れる

        private ChatState chat1;
        private ChatState chat2;

        private ChatState selectChat1;
        private ChatState selectChat2;

        /// <summary>
        /// Callback of chat2. It shows the two-choice panel that SetKey wired to selectChat1 and
        /// selectChat2.
        /// </summary>
        public void chatFunc() {
            Debug.Log ( " ClickFunc2");
            select2taku.VisibleOn();
        }

        /// <summary>
        /// Callback of selectChat1. It fades out in white over 3 seconds, and only when the fade
        /// completes does OnCompleteFadeOut_End1 load Novel_end1.
        /// </summary>
        public void chatFuncSelect1 () {
            TransitionManager.Instance.FadeOut ( 3f , OnCompleteFadeOut_End1 , "type1" , "white" );
        }

        public void OnCompleteFadeOut_End1 () {
            GameManager.Instance.NextScene ( "Novel_end1" );
        }

        /// <summary>
        /// Same as chatFuncSelect1, but it fades to black and leads to Novel_end2.
        /// </summary>
        public void chatFuncSelect2 () {
            TransitionManager.Instance.FadeOut ( 3f , OnCompleteFadeOut_End2 , "type1" , "black" );
        }

        public void OnCompleteFadeOut_End2 () {
            GameManager.Instance.NextScene ( "Novel_end2" );
        }


        public override void Init()
        { 
            Debug.Log( "<color = orange> Init() > </color>" + this.name);
            base.Init();
            localKeyInit = Utils.CreateFlagKey ( this , "INIT" );
            localKeyOnView = Utils.CreateFlagKey ( this , "ONVIEW" );
            
            // chat1 has no callback, while the other three chain into the panel and then the two
            // endings.
            chat1 = new ChatState ( this , "chat1" , null );
            chat2 = new ChatState ( this , "chat2" , chatFunc );
            selectChat1 = new ChatState ( this , "selectChat1" , chatFuncSelect1 );
            selectChat2 = new ChatState ( this , "selectChat2" , chatFuncSelect2 );

            Hashtable ht1 = new Hashtable();
            ht1.Add ( "type" , Util.ChangeAreaType.local );
            ht1.Add ( "next" , "Local1" );
            ht1.Add ( "xPos" , 0f );

            Hashtable ht2 = new Hashtable();
            ht2.Add ( "target" , click2 );
            ht2.Add ( "obj" , this );
            ht2.Add( "chatState" , chat2 );

            click1.SetKey ( this , new IClickState[]{ 
                new ChangeAreaAction ( ht1 )
            });

            click2.SetKey ( this , new IClickState[]{ 
                new NormalAction ( ht2 )
            });
            
            girlMob.SetKey ( this );
            nekoMob.SetKey ( this );
            // The first label pairs with selectChat1 (white fade, Novel_end1) and the second with
            // selectChat2 (black fade, Novel_end2).
            select2taku.SetKey ( this , "力を貸す", selectChat1 , "傍観する" , selectChat2 );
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
            // The flag is tested on each view rather than once, so returning here after it is set
            // swaps click1 for click2 and shows the girl. While it stays false, nothing is changed
            // here.
            if(  FlagManager.Instance.GetSmallFlag( "GIRL_SIGN_CLICKED" ) == true ) {
                girlMob.VisibleOn ();
                click2.VisibleOn();
                click1.VisibleOff();
            }
            PlaceManager.Instance.CheckArrowsVisible();
        }

        protected override void OnViewOnlyOnce()
        {
            base.OnViewOnlyOnce();
            ChatManager.Instance.StartChat ( chat1 );
            SoundManager.Instance.PlaySe ( "footstep2" , -1 );
        }
        
    }
}
