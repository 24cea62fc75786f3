using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using AssemblyCSharp;
using Util;

/// <summary>
/// Adventure navigation: places (PlaceBase) hold scenes (SceneBase) that hold locals (LocalBase),
/// all inside one scrolling content, with the left, right and return arrows and the area locks.
/// </summary>
public class PlaceManager : SingletonMonoBehaviour<PlaceManager> {

  public ScrollRect scrollRect;
  public PlaceContent placeContent;
  public MoveArrow leftArrow;
  public MoveArrow rightArrow;
  public MoveArrow returnArrow;

  PlaceBase place;
  SceneBase scene;
  LocalBase local;

  int areaLockCount;
  bool chatLock;
  float lockTimeEnd;

  /// <summary>
  /// The local shown.
  /// </summary>
  public LocalBase Local {
    get { return local; }
  }

  /// <summary>
  /// True while any lock holds: a LockAreaChange not yet unlocked, a chat, or an AreaLockTime.
  /// </summary>
  public bool areaLockFlg {
    get { return areaLockCount > 0 || chatLock || Time.time < lockTimeEnd; }
  }

  void Awake() {
    if (this != PlaceManager.Instance) {
      Destroy(this);
      return;
    }
  }

  /// <summary>
  /// Waits one frame, so every local and zoom view has run Init, then starts the first place or
  /// restores a continued game (ChatManager has rebuilt its log).
  /// </summary>
  IEnumerator Start() {
    yield return null;
    SaveData data = SaveLoadManager.Instance.data;
    if (GameManager.Instance.CONTINUE_MODE && data.placeName != null) {
      for (int i = 1; i <= 5; i++) {
        string itemId = FlagManager.Instance.GetSlotValue("ItemSlot" + i);
        if (itemId != null) ItemManager.Instance.SetItemByIdWithSlotKey(itemId, "ItemSlot" + i);
        string memberId = FlagManager.Instance.GetSlotValue("MemberSlot" + i);
        if (memberId != null) MemberManager.Instance.SetMemberByIdWithSlotNumber(memberId, "MemberSlot" + i);
      }
      ChangePlace(data.placeName, data.contentX);
      if (data.kakudaiInfo != null) {
        ViewerManager.Instance.ShowKakudaiView(data.kakudaiInfo);
      }
      GameManager.Instance.CONTINUE_MODE = false;
    } else {
      GameManager.Instance.CONTINUE_MODE = false;
      ChangePlace(placeContent.GetComponentInChildren<PlaceBase>(true).placeName, 0);
    }
  }

  public void ChangePlace(string next, float x) {
    Transform content = placeContent.transform;
    for (int i = 0; i < content.childCount; i++) {
      PlaceBase p = content.GetChild(i).GetComponent<PlaceBase>();
      p.gameObject.SetActive(p.placeName == next);
      if (p.placeName == next) place = p;
    }
    place.OnView(x);
  }

  /// <summary>
  /// Shows a scene of the current place; null shows the saved one.
  /// </summary>
  public void ChangeScene(string next, float x) {
    scene = Show(place.transform, next ?? SaveLoadManager.Instance.data.sceneName).GetComponent<SceneBase>();
    scene.OnView(x);
  }

  /// <summary>
  /// Shows a local of the current scene at content x; null shows the saved one at its x.
  /// </summary>
  public void ChangeLocal(string next, float x, bool fromScene) {
    SaveData data = SaveLoadManager.Instance.data;
    if (next == null) {
      next = data.localName;
      x = data.contentX;
    }
    local = Show(scene.transform, next).GetComponent<LocalBase>();
    scrollRect.horizontal = true;
    RectTransform content = placeContent.GetComponent<RectTransform>();
    content.anchoredPosition = new Vector2(x, content.anchoredPosition.y);

    data.placeName = place.placeName;
    data.sceneName = scene.name;
    data.localName = next;
    data.contentX = x;
    local.OnViewBase();
  }

  static Transform Show(Transform parent, string name) {
    Transform shown = null;
    for (int i = 0; i < parent.childCount; i++) {
      Transform child = parent.GetChild(i);
      child.gameObject.SetActive(child.name == name);
      if (child.name == name) shown = child;
    }
    return shown;
  }

  public float GetPlaceContentXpos() {
    return placeContent.GetComponent<RectTransform>().anchoredPosition.x;
  }

  public void SetLeftArrow(ChangeAreaType type, string next, float x) {
    leftArrow.SetState(CreateAction(type, next, x));
  }

  public void SetRightArrow(ChangeAreaType type, string next, float x) {
    rightArrow.SetState(CreateAction(type, next, x));
  }

  public void SetReturnArrow(ChangeAreaType type, string next, float x) {
    returnArrow.SetState(CreateAction(type, next, x));
  }

  static ChangeAreaAction CreateAction(ChangeAreaType type, string next, float x) {
    return new ChangeAreaAction(new Hashtable() {
      { "type", type },
      { "next", next },
      { "xPos", x }
    });
  }

  public void InitArrows() {
    leftArrow.InitArrow();
    rightArrow.InitArrow();
    returnArrow.InitArrow();
  }

  /// <summary>
  /// Shows the arrows that are armed.
  /// </summary>
  public void CheckArrowsVisible() {
    leftArrow.ShowArrow();
    rightArrow.ShowArrow();
    returnArrow.ShowArrow();
  }

  /// <summary>
  /// No horizontal scrolling until the next ChangeLocal.
  /// </summary>
  public void LockScrollForLocal() {
    scrollRect.horizontal = false;
  }

  public void LockAreaChange() {
    areaLockCount++;
  }

  public void UnlockAreaChange() {
    areaLockCount--;
  }

  public void LockAreaByChat() {
    chatLock = true;
  }

  public void UnlockAreaByChat() {
    chatLock = false;
  }

  public void AreaLockTime(float seconds) {
    lockTimeEnd = Time.time + seconds;
  }

  public void LocalOnViewBase() {
    local.OnViewBase();
  }

  public void ApplyDebugCheat() {
    local.CheckClickPointAlpha();
  }
}
