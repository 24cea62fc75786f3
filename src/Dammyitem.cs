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
    /// <summary>
    /// Start is overridden empty, so the base Start does not run for this item.
    /// </summary>
    override protected void OnView(){
        Debug.Log("DammyItem::OnView()");
        base.OnView();
    }
}
