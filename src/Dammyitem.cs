/*
 * Placeholder item on KakudaiBase. Init runs the base setup, then replaces both flag keys with
 * keys built from this type. The empty Start override does not run the base Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// ダミーアイテム
/// </summary>

public class DammyItem : KakudaiBase
{
    /// <summary>
    /// スタート時の処理
    /// </summary>
	override protected void Start () {

	}
	
    /// <summary>
    /// 更新処理
    /// </summary>
	void Update () {	
	}
    public override void Init(){
        base.Init();
        kakudaiKeyInit = Utils.CreateFlagKey(this,"INIT");
        kakudaiKeyOnView = Utils.CreateFlagKey(this,"ONVIEW");
    }
    override protected void OnView(){
        Debug.Log("DammyItem::OnView()");
        base.OnView();
    }
}
