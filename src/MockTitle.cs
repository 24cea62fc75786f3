using UnityEngine;

/// <summary>
/// When LOAD is off, save data is neither read nor created. New data returns early, so
/// CONTINUE_MODE is set only when a save file was loaded.
/// </summary>
public class MockTitle : MonoBehaviour {

  [SerializeField]
  private bool LOAD;

  private void Awake ()
  {
    if(LOAD)
    {
      //ユーザが今までプレイしたことがない、もしくは
      //ローカルセーブファイルが壊されている
      if(!SingletonMonoBehaviour<SaveLoadManager>.Instance.CheckFileExist())
      {
        Debug.Log ("セーブデータなし。新たにデータを作成。");
        SingletonMonoBehaviour<SaveLoadManager>.Instance.FirstTime();
        return;
      }
      else
      {
        bool loaded = SingletonMonoBehaviour<SaveLoadManager>.Instance.Load();
        if(!loaded)
        {
          Debug.Log ("セーブデータ読み込み失敗。新たにデータを作成。");
          SingletonMonoBehaviour<SaveLoadManager>.Instance.FirstTime();
          return;
        }
      }
      //セーブファイルが存在した場合はCONTINUEモードとする
      SingletonMonoBehaviour<GameManager>.Instance.CONTINUE_MODE = true;
    }
  }

  // Use this for initialization
  private void Start () {
  }
  
  // Update is called once per frame
  private void Update () {
  }
}
