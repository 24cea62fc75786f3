/*
 * Hub area of the first park scene. It records the scene name in save data, loads ten sound
 * effects and wires two click points to the Local1 and Local2 areas. The first showing starts
 * chat1 and the chat tutorial. chat1's callback func points the member-view tutorial at member
 * test1, whom InitOnlyOnce adds. Each showing rebuilds girl and particle visibility from flags and
 * points the side arrows at Scene2 and Scene3.
 */
using UnityEngine;
using System.Collections;

namespace FirstGame_Park_Scene1
{
	public class LocalMain : LocalBase
	{
		public ClickPoint click1 ;
		public ClickPoint click2 ;
		public TachieMob sanae1 ;
		public MobObjectSimple girlMob ;		
		public MobObjectSimple girlMob2 ;		
		public MobObjectSimple particleMob ;
		

		ChatState chat1 ;


		/// <summary>
		/// Callback of chat1. It looks up test1's face icon and aims the member-view tutorial at
		/// its transform, relying on test1 having been added in InitOnlyOnce.
		/// </summary>
		public void func( ){

			Debug.Log( " LocalMain::func ");
			FaceIcon icon = SingletonMonoBehaviour<MemberManager>.Instance.GetIconById("test1");
			SingletonMonoBehaviour<TutorialManager>.Instance.MemberViewTutorialOn( icon.transform )  ;
		}
		public void ClickFunc2( ){
			Debug.Log( " ClickFunc2" );
		}
		//初期化
		public override void Init()
		{
			// Application.loadedLevelName is the name of the last loaded Unity scene. It goes into
			// save data before base.Init runs.
			SingletonMonoBehaviour<SaveLoadManager>.Instance.data.unitySceneName = Application.loadedLevelName ;
			base.Init();
			// Each sound is registered under a key equal to its resource name. nipper and
			// cagebroken serve CageMob, kinoko_small serves KinokoMob, and punch1 serves the
			// kakuzai1 use in Scene3.
			SingletonMonoBehaviour<SoundManager>.Instance.LoadSe( "act1" , "act1" );
			SingletonMonoBehaviour<SoundManager>.Instance.LoadSe( "chaton" , "chaton" );
			SingletonMonoBehaviour<SoundManager>.Instance.LoadSe( "getitem" , "getitem" );
			SingletonMonoBehaviour<SoundManager>.Instance.LoadSe( "nipper" , "nipper" );
			SingletonMonoBehaviour<SoundManager>.Instance.LoadSe( "cagebroken" , "cagebroken" );
			SingletonMonoBehaviour<SoundManager>.Instance.LoadSe( "punch1" , "punch1" );
			SingletonMonoBehaviour<SoundManager>.Instance.LoadSe( "kinoko_small" , "kinoko_small" );
			SingletonMonoBehaviour<SoundManager>.Instance.LoadSe( "button1" , "button1" );
			SingletonMonoBehaviour<SoundManager>.Instance.LoadSe( "hatugen" , "hatugen" );
			SingletonMonoBehaviour<SoundManager>.Instance.LoadSe( "firetabaco" , "firetabaco" );
			localKeyInit = Utils.CreateFlagKey(this,"INIT");
			localKeyOnView = Utils.CreateFlagKey(this,"ONVIEW");
			//チャット
			chat1 = new ChatState( this, "chat1" , func) ;

			//クリック
			click1.SetKey( this , new IClickState[]{
				new ChangeAreaAction(new Hashtable(){
					{"type",Util.ChangeAreaType.local},
					{"next","Local1"},
					{"xPos" , 0f}
				})
			} );
			click2.SetKey( this , new IClickState[]{
				new ChangeAreaAction(new Hashtable(){
					{"type",Util.ChangeAreaType.local},
					{"next","Local2"},
					{"xPos" , 0f}
				})
			} );
			sanae1.SetKey( this , TachiePosition.RIGHT);
			girlMob.SetKey( this );
			girlMob2.SetKey( this );
			particleMob.SetKey( this );
		}

		//最初の１回
		public override void InitOnlyOnce()
		{
			base.InitOnlyOnce();
			// test1 is added once with false and an empty string; Scene2 adds neko1 the same way
			// but with true.
			SingletonMonoBehaviour<MemberManager>.Instance.SetMemberByID( "test1" , false , string.Empty ) ;
		}

		// Update is called once per frame
		void Update () {
		
		}
		//表示された時
		protected override void OnView(){
			Debug.Log(  "LocalMain::OnView()");
			base.OnView() ;

			// USE_BIN2 comes from the bin2 use in Local2.
			if( SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag("USE_BIN2") ){
				particleMob.VisibleOn();
			}
			// Same priority as Local1: GIRL_CRY hides both girls, else NEKO_JOIN shows girlMob2
			// only, else the two tabacco flags show girlMob. Example: GET_TABACCO true but
			// USE_KAKUZAI false leaves both girls as they were.
			if( SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag("GIRL_CRY") ){
				girlMob.VisibleOff();
				girlMob2.VisibleOff();
			}else if( SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag("NEKO_JOIN") ){
				girlMob2.VisibleOn();
				girlMob.VisibleOff();
			}else if( 
						SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag("GET_TABACCO")
						&&	SingletonMonoBehaviour<FlagManager>.Instance.GetSmallFlag("USE_KAKUZAI")
				){
				girlMob.VisibleOn();
			}
			// The right arrow leads to scene Scene2 and the left arrow to Scene3, both as scene
			// changes rather than local ones.
			SingletonMonoBehaviour<PlaceManager>.Instance.SetRightArrow(
				Util.ChangeAreaType.scene,
				"Scene2" ,
				0
			) ;			
			SingletonMonoBehaviour<PlaceManager>.Instance.SetLeftArrow(
				Util.ChangeAreaType.scene,
				"Scene3" ,
				0
			) ;
			SingletonMonoBehaviour<PlaceManager>.Instance.CheckArrowsVisible();

		}
		//表示された時、最初の１回
		protected override void OnViewOnlyOnce(){
			base.OnViewOnlyOnce() ;
			// On the first showing only, after the base call, chat1 starts and then the chat
			// tutorial is switched on.
			SingletonMonoBehaviour<ChatManager>.Instance.StartChat ( chat1 );
			SingletonMonoBehaviour<TutorialManager>.Instance.ChatTutorialOn();
		}

	}
}
