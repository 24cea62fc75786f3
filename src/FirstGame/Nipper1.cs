/*
 * Sets up a view whose one click point accepts an item. Init wires click1 to a single
 * UseItemAction and keys three MobObjectSimple objects to this view. UseFunc is handed to that
 * action as its funcUse callback; it changes the item info from nipper1 to nipper2, hides the tape
 * and first text, and shows the second text.
 */
namespace FirstGame{
    using UnityEngine;
    using System.Collections;
    using System.Collections.Generic;

    public class Nipper1 : KakudaiBase {
        public ClickPoint click1;
        public MobObjectSimple tapeMob;
        public MobObjectSimple textMob;
        public MobObjectSimple textMob2;

        private void UseFunc(){
            SingletonMonoBehaviour<ItemManager>.Instance.ChangeInfo("nipper1","nipper2");
            tapeMob.VisibleOff();
            textMob.VisibleOff();
            textMob2.VisibleOn();
        }

        public override void Init(){
            base.Init();
            kakudaiKeyInit = Utils.CreateFlagKey(this,"INIT");
            kakudaiKeyOnView = Utils.CreateFlagKey(this,"ONVIEW");

            // The action lists tabaco2 as the only entry in idUseList and names the firetabaco
            // sound. click1 gets just this one state, so there is no later state to switch to.
            click1.SetKey(this,new IClickState[]{new UseItemAction(new Hashtable{
                {"target",click1}
                ,{"obj",this}
                ,{"idUseList",new List<string>{"tabaco2"}}
                ,{"soundUse","firetabaco"}
                ,{"funcUse",UseFunc}
            })});

            tapeMob.SetKey(this);
            textMob.SetKey(this);
            textMob2.SetKey(this);
        }

        public override void InitOnlyOnce(){
            base.InitOnlyOnce();
        }
        
        // Update is called once per frame
        void Update () {}

        protected override void OnView(){
            Debug.Log("Nipper1::OnView()");
            base.OnView();
        }

        protected override void OnViewOnlyOnce(){
            Debug.Log("Nipper1::OnViewOnlyOnce()");
            base.OnViewOnlyOnce();
        }
    }
}
