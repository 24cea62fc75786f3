/*
 * Button handler that switches between the item panel and the member panel.
 */
using UnityEngine;

/// <summary>
/// トグル表示
/// </summary>
public class ToggleButton : MonoBehaviour {

  void Start () {

  }

  void Update () {

  }

  public void OnClickToggleItemMemberButton(){
    ViewerManager.Instance.ToggleItemPanelAndMemberPanel();
  }

}
