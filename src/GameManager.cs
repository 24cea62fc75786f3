using UnityEngine;

public class GameManager : SingletonMonoBehaviour<GameManager> {

  // デバッグモードならゲーム起動時メンバーが見えてたり、
  [HideInInspector]
  public bool DEBUG_MODE;

  //コンティニューで始まったかどうかの判定
  public bool CONTINUE_MODE;

  // Use this for initialization
  void Start () {

    Debug.Log ("android");
  }

  // Update is called once per frame
  void Update () {

  }

  public void Awake ()
  {
    if (this != GameManager.Instance)
    {
      Debug.Log("GameManager::Awake() Already exists Instance!!! Destroy this!!!!");
      Destroy(this);
      return;
    }
  }



  /// <summary>
  /// シーン遷移の簡略メソッド
  /// </summary>
	public void NextScene(string name)
	{
		// Save runs only when a SaveLoadManager is already in the scene, so changing scenes
		// without one skips the save instead of creating it.
		SaveLoadManager saveLoad = (SaveLoadManager)FindObjectOfType(typeof(SaveLoadManager));
		if (saveLoad) {
			SaveLoadManager.Instance.Save ();
		}
		// The scene loads synchronously after the save, so any save state built later in this
		// frame is lost.
		Application.LoadLevel (name);
	}

  /// <summary>
  /// ゲーム状態のセーブメソッド
  /// </summary>
  public void SaveGame(){
    Debug.Log("SaveGame");
    SaveLoadManager.Instance.Save();
  }

  /// <summary>
  /// ゲーム状態のロードメソッド
  /// </summary>
  public void LoadGame()
  {
    Debug.Log("LoadGame");
    SaveLoadManager.Instance.Load();
  }


}
