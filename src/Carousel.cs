/*
 * Forwards named animation triggers to the assigned Animator and logs each name; Start and Update
 * do nothing.
 */
using UnityEngine;

/// <summary>
/// カルーセル
/// </summary>
public class Carousel : MonoBehaviour {
  public Animator animetor;

  void Start () {

  }

  void Update () {

  }

  /// <summary>
  /// アニメトリガーをセットする
  /// </summary>
  public void SetTrigger (string name) {
      Debug.Log("Carousel::SetTrigger > "+name);
      animetor.SetTrigger(name);
  }

}
