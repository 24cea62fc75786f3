/*
 * Runs the tunnel's main area. Init records the current Unity scene name for the title screen's
 * Continue, loads the sound effects and wires four click points. click1 first holds a NormalAction
 * and later the move to the place Internal, and click2 accepts the item kinoko1. click3 goes to
 * the local area Local1, and click4 hands out chat3. OnView shows or hides click4 and girlMob from
 * flags that the internal area sets.
 */
using UnityEngine;
using System.Collections;

namespace SecondGame_Tunnel_Scene1 {
    public class LocalMain : LocalBase {
        
        public ClickPoint click1;
        public ClickPoint click2;
        public ClickPoint click3;
        public ClickPoint click4;
        public MobObjectSimple girlMob;


        // 会話

        private ChatState chat1;
        private ChatState chat2;
        private ChatState chat3;
        private ChangeAreaAction areaAction1;

        public void func() {
            Debug.Log ( " LocalMain::func ");
        }

        public void ClickFunc2 () {
            Debug.Log ( " ClickFunc2");
        }

        /// <summary>
        /// Passed as funcUse for click2's item use. It switches click1 to areaAction1, the move to
        /// the place Internal.
        /// </summary>
        public void UseFunc1 () {
            click1.changeState ( areaAction1 );
        }

        public override void Init()
        { 
            Debug.Log( "<color = orange> Init() > </color>" + this.name);
            // Title shows its Continue button only when unitySceneName is non-empty, and
            // OnClickLoad loads this name.
            SaveLoadManager.Instance.data.unitySceneName = Application.loadedLevelName;
            base.Init();
            // Each clip is registered under a key equal to its name. footstep1 and footstep2 are
            // later played by those names in the internal and crash areas.
            SoundManager.Instance.LoadSe ( "act1" , "act1" );
            SoundManager.Instance.LoadSe ( "chaton" , "chaton" );
            SoundManager.Instance.LoadSe ( "getitem" , "getitem" );
            SoundManager.Instance.LoadSe ( "button1" , "button1" );
            SoundManager.Instance.LoadSe ( "hatugen" , "hatugen" );
            SoundManager.Instance.LoadSe ( "footstep1" , "footstep1" );
            SoundManager.Instance.LoadSe ( "footstep2" , "footstep2" );
            localKeyInit = Utils.CreateFlagKey ( this , "INIT" );
            localKeyOnView = Utils.CreateFlagKey ( this , "ONVIEW" );
            
            chat1 = new ChatState ( this , "chat1" , null );
            chat2 = new ChatState ( this , "chat2" , func );
            chat3 = new ChatState ( this , "chat3" , null );

            Hashtable ht1 = new Hashtable();
            ht1.Add ( "type" , Util.ChangeAreaType.place );
            ht1.Add ( "next" , "Internal" );
            ht1.Add ( "xPos" , 0f );
            Hashtable ht2 = new Hashtable();
            ht2.Add ( "type" , Util.ChangeAreaType.local );
            ht2.Add ( "next" , "Local1" );
            ht2.Add ( "xPos" , 0f );
            Hashtable ht3 = new Hashtable();
            ht3.Add ( "target" , click1 );
            ht3.Add ( "obj" , this );
            Hashtable ht4 = new Hashtable();
            ht4.Add ( "target" , click2 );
            ht4.Add ( "obj" , this );
            ht4.Add( "chatStateUse" , chat2 );
            // kinoko1 matches the itemID handed out by the GetItemAction in Test1.
            ht4.Add( "idUseList"  , new System.Collections.Generic.List<string>(){
                "kinoko1"
            } ); 
            ht4.Add ( "funcUse" , UseFunc1 );
            Hashtable ht5 = new Hashtable();
            ht5.Add ( "target" , click4 );
            ht5.Add ( "obj" , this );
            ht5.Add( "chatState" , chat3 );

            // Kept in a field so that UseFunc1 can switch click1 to it with changeState. ht3
            // itself carries no callback or chat.
            areaAction1 = new ChangeAreaAction ( ht1 );
            click1.SetKey ( this , new IClickState[]{ 
                new NormalAction ( ht3 ) , areaAction1
            });
            click2.SetKey ( this , new IClickState[]{ 
                new UseItemAction ( ht4 )
            });
            click3.SetKey ( this , new IClickState[]{ 
                new ChangeAreaAction ( ht2 )
            });
            click4.SetKey ( this , new IClickState[]{ 
                new NormalAction ( ht5 )
            });
            
            girlMob.SetKey ( this );
        }
        
        public override void InitOnlyOnce() {
            base.InitOnlyOnce();
            MemberManager.Instance.SetMemberByID ( "test1" , false , string.Empty );
            MemberManager.Instance.SetMemberByID ( "neko1" , false , string.Empty );
        }
        

        // Update is called once per frame
        void Update () {
          
        }

        protected override void OnView()
        {
            Debug.Log ( "LocalMain::OnView()");
            base.OnView();
            // OMOIDE_OUT is tested first, so after the internal puzzle ends the girl and click4
            // stay hidden even though DOKURO_APPROACH is also set. When neither flag is set,
            // visibility is left as it is.
            if( FlagManager.Instance.GetSmallFlag( "OMOIDE_OUT" ) == true ) {
                click4.VisibleOff();
                girlMob.VisibleOff();
            }
            else if( FlagManager.Instance.GetSmallFlag( "DOKURO_APPROACH" ) == true ) {
                click4.VisibleOn();
                girlMob.VisibleOn();
            }
            PlaceManager.Instance.CheckArrowsVisible();
        }

        protected override void OnViewOnlyOnce()
        {
            base.OnViewOnlyOnce();
            ChatManager.Instance.StartChat ( chat1 );
        }
        
    }
}
