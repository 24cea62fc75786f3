/*
 * Runs a puzzle in the tunnel's internal area that ends with a typed goodbye. On the first view a
 * fade animation plays, and click6 hands out chat1, whose callback ChatFunc1 shows five answer
 * click points. Each answer click triggers a mob animation and enqueues a word. When click5
 * completes the sequence dog, poteto, poteto, dark, DokuroFunc hides those points, starts chat2
 * and sets DOKURO_APPROACH. Only after that does HatugenFunc accept a goodbye; it starts chat3,
 * whose callback shows area1 and sets OMOIDE_OUT, and area1 opens an exit dialog leading to the
 * place Crash. The tunnel's LocalMain also reads both flags.
 */
using UnityEngine;
using System.Collections;

namespace SecondGame_Internal_Scene1 {
    public class LocalMain : LocalBase {
        // クリックポイント
        public ClickPoint click1;
        public ClickPoint click2;
        public ClickPoint click3;
        public ClickPoint click4;
        public ClickPoint click5;
        public ClickPoint click6;
        public ClickPoint area1;

        // アニメーションメルポイント

        public MobObjectAnime hanaMob;
        public MobObjectAnime dogMob;
        public MobObjectAnime potetoMob;
        public MobObjectAnime gangu1Mob;
        public MobObjectAnime gangu2Mob;
        public MobObjectAnime burgurMob;
        public MobObjectAnime dokuroMob;
        public MobObjectAnime fadeMob;

        public Dialog exitDialog;

        // 会話

        private ChatState chat1;
        private ChatState chat2;
        private ChatState chat3;

        /// <summary>
        /// Second state registered for click6. It has no callback or chat, and ChatFunc2 switches
        /// click6 to it.
        /// </summary>
        private NormalAction action6_2;

        /// <summary>
        /// Collects answer words from ClickFunc1 through ClickFunc5 in click order.
        /// </summary>
        private FixedSizeQueue<string> answer;

        public void func() {
            Debug.Log ( " LocalMain::func ");
        }

        /// <summary>
        /// Callback of chat1. It opens the answer click points and hides click6 while they are in
        /// use.
        /// </summary>
        public void ChatFunc1 () {
            click1.VisibleOn(); // 好きな食べ物
            click2.VisibleOn(); // 嫌いな食べ物
            click3.VisibleOn(); // 鳥肉好き
            click4.VisibleOn(); // 鴨肉好き
            click5.VisibleOn(); // 黒い花
            click6.VisibleOff(); // ドクロ
        }

        /// <summary>
        /// Callback of chat2, which DokuroFunc starts. It moves click6 to its second state and
        /// shows it again.
        /// </summary>
        public void ChatFunc2 () {
            click6.changeState( action6_2 );
            click6.VisibleOn();
        }

        /// <summary>
        /// Callback of chat3, which is started from HatugenFunc. The OMOIDE_OUT flag set here makes
        /// the tunnel's LocalMain hide the girl and click4 on its next view.
        /// </summary>
        public void ChatFunc3 () {
            // ゴール
            click6.VisibleOff();
            area1.VisibleOn();
            FlagManager.Instance.SetSmallFlag ( "OMOIDE_OUT" ,  true );
        }

        public void ClickFunc1 () {
            // 犬
            dogMob.SetTrigger ( "click" );
            answer.Enqueue ( "dog" );
        }

        public void ClickFunc2 () {
            // ポテト
            potetoMob.SetTrigger ( "click" );
            answer.Enqueue( "poteto" );
        }

        /// <summary>
        /// click3 animates gangu2Mob, while click4 below animates gangu1Mob. ClickFunc5 checks only
        /// the enqueued word, not which mob moved.
        /// </summary>
        public void ClickFunc3 () {
            // チキン
            gangu2Mob.SetTrigger ( "click" );
            answer.Enqueue ( "chikin" );
        }

        public void ClickFunc4 () {
            // カモ
            gangu1Mob.SetTrigger ( "click" );
            answer.Enqueue ( "duck" );
        }

        /// <summary>
        /// Ends an attempt by enqueuing dark and then checking the queue. With anything other than
        /// four entries it returns. Otherwise the array from GetArray must read dog, poteto,
        /// poteto, dark, for example after clicks on click1, click2, click2, click5. The words from
        /// click3 and click4 appear nowhere in the pattern, so an attempt holding either of them
        /// fails.
        /// </summary>
        public void ClickFunc5 () {
            // 黒
            answer.Enqueue ( "dark" );
            string[] answers = answer.GetArray();
            if( answers.Length != 4){
                return;
            }

            if( answers[0] == "dog" && answers[1] == "poteto" && answers[2] == "poteto" && answers[3] == "dark" ){
                DokuroFunc();
            }
        }

        public void ClickFunc7 () {
            exitDialog.VisibleOn();
        }

        public void exitFunc () {
            PlaceManager.Instance.ChangePlace( "Crash" , -320f );
        }

        /// <summary>
        /// Solves the puzzle. It plays the fadein trigger, hides click1 through click5, starts
        /// chat2 and sets DOKURO_APPROACH. That flag unlocks HatugenFunc and lets the tunnel's
        /// LocalMain show click4 and the girl.
        /// </summary>
        private void DokuroFunc () {
            dokuroMob.SetTrigger ( "fadein" );
            click1.VisibleOff(); click2.VisibleOff() ; click3.VisibleOff() ; click4.VisibleOff();click5.VisibleOff();

            ChatManager.Instance.StartChat ( chat2 );
            FlagManager.Instance.SetSmallFlag ( "DOKURO_APPROACH" ,  true );
        }

        public override void Init()
        { 
            Debug.Log( "<color = orange> Init() > </color>" + this.name);
            base.Init();
            localKeyInit = Utils.CreateFlagKey ( this , "INIT" );
            localKeyOnView = Utils.CreateFlagKey ( this , "ONVIEW" );
            // Capacity 4 matches the length of the answer sequence checked in ClickFunc5.
            answer = new FixedSizeQueue<string>( 4 );
            
            // Each chat is bound to the callback of the same number: chat1 to ChatFunc1, chat2 to
            // ChatFunc2 and chat3 to ChatFunc3.
            chat1 = new ChatState ( this , "chat1" , ChatFunc1 );
            chat2 = new ChatState ( this , "chat2" , ChatFunc2 );
            chat3 = new ChatState ( this , "chat3" , ChatFunc3 );

            Hashtable ht1 = new Hashtable();
            ht1.Add ( "target" , click1 );
            ht1.Add ( "obj" , this );
            ht1.Add ( "clickFunc" , ClickFunc1 );
            Hashtable ht2 = new Hashtable();
            ht2.Add ( "target" , click2 );
            ht2.Add ( "obj" , this );
            ht2.Add ( "clickFunc" , ClickFunc2 );
            Hashtable ht3 = new Hashtable();
            ht3.Add ( "target" , click3 );
            ht3.Add ( "obj" , this );
            ht3.Add ( "clickFunc" , ClickFunc3 );
            Hashtable ht4 = new Hashtable();
            ht4.Add ( "target" , click4 );
            ht4.Add ( "obj" , this );
            ht4.Add ( "clickFunc" , ClickFunc4 );
            Hashtable ht5 = new Hashtable();
            ht5.Add ( "target" , click5 );
            ht5.Add ( "obj" , this );
            ht5.Add ( "clickFunc" , ClickFunc5 );
            // ht6 hands chat1 to click6's first state, which is how the puzzle is opened through
            // ChatFunc1.
            Hashtable ht6 = new Hashtable();
            ht6.Add ( "target" , click6 );
            ht6.Add ( "obj" , this );
            ht6.Add( "chatState" , chat1 );
            // ht7 carries no clickFunc or chatState. The action built from it is kept in a field
            // so that ChatFunc2 can switch to it later.
            Hashtable ht7 = new Hashtable();
            ht7.Add ( "target" , click6 );
            ht7.Add ( "obj" , this );
            action6_2 = new NormalAction ( ht7 );

            Hashtable ht8 = new Hashtable();
            ht8.Add ( "target" , area1 );
            ht8.Add ( "obj" , this );
            ht8.Add ( "clickFunc" , ClickFunc7 );
            
            click1.SetKey ( this , new IClickState[]{ 
                new NormalAction ( ht1 ) 
            });
            click2.SetKey ( this , new IClickState[]{ 
                new NormalAction ( ht2 ) 
            });
            click3.SetKey ( this , new IClickState[]{ 
                new NormalAction ( ht3 ) 
            });
            click4.SetKey ( this , new IClickState[]{ 
                new NormalAction ( ht4 ) 
            });
            click5.SetKey ( this , new IClickState[]{ 
                new NormalAction ( ht5 ) 
            });
            // Both states are registered here so that ChatFunc2 can later move click6 to action6_2
            // with changeState.
            click6.SetKey ( this , new IClickState[]{ 
                new NormalAction ( ht6 ) ,
                action6_2
            });
            area1.SetKey ( this , new IClickState[]{
                new NormalAction ( ht8 ) 
            });



            hanaMob.SetKey ( this , null );
            dogMob.SetKey ( this , null );
            gangu1Mob.SetKey ( this , null );
            gangu2Mob.SetKey ( this , null );
            potetoMob.SetKey ( this , null );
            burgurMob.SetKey ( this , null );
            dokuroMob.SetKey ( this , null );
            fadeMob.SetKey ( this , null );

            // The dialog is given exitFunc, which moves to the place Crash at x -320.
            exitDialog.SetKey ( this , "トンネルをぬけますか？" , exitFunc );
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
            PlaceManager.Instance.SetReturnArrow( Util.ChangeAreaType.place , "Tunnel" , 0f );
            PlaceManager.Instance.CheckArrowsVisible();
        }

        protected override void OnViewOnlyOnce()
        {
            base.OnViewOnlyOnce();
            SoundManager.Instance.PlaySe ( "footstep1" , -1 );
            ChatManager.Instance.ExecuteChatString( "トンネルに入った" );
            fadeMob.SetTrigger ( "play" );
        }
        
        

        /// <summary>
        /// Handles a typed line, and does nothing until DOKURO_APPROACH is set. Each length check
        /// comes before its Substring call, which would throw on shorter input. A four-character
        /// prefix match starts chat3, and a five-character prefix match then does the same. No
        /// input matches both tests, so chat3 starts at most once per call.
        /// </summary>
        public override void HatugenFunc ( string arg ) {
           Debug.Log( arg );
            base.HatugenFunc( arg );
            if( FlagManager.Instance.GetSmallFlag( "DOKURO_APPROACH" )  == false ){
                Debug.Log ( "かえります！！" );
                return;
            }

            if( arg.Length < 4 ) {
                return;

            } 
            string first4 = arg.Substring ( 0 , 4 );

            Debug.Log ( "" + first4 );

            // ｸﾞｯﾊﾞｲ is six characters long because half-width voiced marks are separate
            // characters. That is why it is tested with StartsWith on the whole line rather than
            // against first4.
            if( 
                       first4.Equals ( "さよなら" ) 
                    || first4 == "サヨナラ" 
                    || first4 == "ｻﾖﾅﾗ" 
                    || first4 ==  "グッバイ" 
                    || arg.StartsWith ( "ｸﾞｯﾊﾞｲ" , System.StringComparison.Ordinal )
                ) {
                ChatManager.Instance.StartChat ( chat3 );
            }

            // Example: for さよなら the first test fires and this check returns. For さようなら the prefix
            // さような matches nothing, so only the test below fires.
            if( arg.Length < 5 ) {
                return;

            } 
            string first5 = arg.Substring ( 0 , 5 );

            if( 
                       first5 == "さようなら" 
                    || first5 == "サヨウナラ" 
                    || first5 == "ｻﾖｳﾅﾗ" 

                    ) {
                ChatManager.Instance.StartChat ( chat3 );
            }
        }
        
    }
}
