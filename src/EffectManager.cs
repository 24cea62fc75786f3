using UnityEngine;

public class EffectManager : SingletonMonoBehaviour<EffectManager> {

  public RectTransform chatWindow;
  public RectTransform gameWindow;
  private Vector2 targetPosition;

  // Use this for initialization
  void Start () {
  }

  // Update is called once per frame
  void Update () {

  }

  void Awake ()
  {
    if (this != EffectManager.Instance)
    {
      Destroy(this);
      return;
    }

  }

  /// <summary>
  /// The shake main.
  /// </summary>
  public void ShakeMainV(){

    // iTweenで枠部分の移動
    targetPosition = new Vector2(gameWindow.anchoredPosition.x, gameWindow.anchoredPosition.y + 10);

    // Moves the game window 10 units up over 0.2s and leaves it there; each call starts from the
    // current position, so repeated shakes accumulate upward.
    iTween.ValueTo(gameWindow.gameObject, iTween.Hash("from", gameWindow.anchoredPosition, "to", targetPosition, "time", 0.2f, "onupdatetarget", base.gameObject,"onupdate", "ShakeUpdateV1"));

  }
  // iTween用のupdate 引数にfromやtoで指定した値が入ってくる
  // onupdate 名は自由に指定していい
  public void ShakeUpdateV1(Vector2 position)
  {
    gameWindow.anchoredPosition = position;
  }

}
