/*
 * Opens the menu panel. It turns off particles if a ParticleManager is in the scene, moves the
 * panel to the last sibling so it draws on top, and activates it.
 */
using UnityEngine;

/// <summary>
/// メンニューボタン
/// </summary>
public class MenuButton : MonoBehaviour {
  [SerializeField]
  Transform menuPanel;



  void Start () {

  }

  void Update () {

  }

  /// <summary>
  /// クリック or タッチでメニューパネルを表示.
  /// </summary>
  public void ShowMenu () {
      Debug.Log("ShowMenu");
      var pm=(ParticleManager)FindObjectOfType(typeof(ParticleManager));
      if(pm){
          ParticleManager.Instance.SetActiveFalseParticles();
      }
      menuPanel.SetAsLastSibling();
      menuPanel.gameObject.SetActive(true);
  }

}
