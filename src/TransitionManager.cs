using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

/// <summary>
/// Scene transitions: fades a full-screen overlay in, then calls back.
/// </summary>
public class TransitionManager : SingletonMonoBehaviour<TransitionManager> {

  public Image fadeImage;

  void Awake() {
    if (this != TransitionManager.Instance) {
      Destroy(this);
      return;
    }
  }

  /// <summary>
  /// Fades the overlay in over time seconds in "black" or "white", then calls onComplete. "type1"
  /// is the only type.
  /// </summary>
  public void FadeOut(float time, Action onComplete, string type, string color) {
    StartCoroutine(CoFadeOut(time, onComplete, color == "white" ? Color.white : Color.black));
  }

  IEnumerator CoFadeOut(float time, Action onComplete, Color color) {
    fadeImage.gameObject.SetActive(true);
    fadeImage.transform.SetAsLastSibling();
    for (float t = 0; t < time; t += Time.deltaTime) {
      fadeImage.color = new Color(color.r, color.g, color.b, t / time);
      yield return null;
    }
    fadeImage.color = color;
    onComplete();
  }
}
