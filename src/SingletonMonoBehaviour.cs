using UnityEngine;


///<summary>
///シンングルトンパターンの基底クラスです。
///使用方法
// public class HogeManager : SingletonMonoBehaviour<HogeManager>
// { 
//   void Awake()
//   {
//     if(this != Instance)
//     {
//       Destroy(this);
//       return;
//     }
//   }
// }
///   HogeManager.Instance.foobar();
///</summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{

  /// <summary>
  /// 実体
  /// </summary>
  protected static T instance;

  /// <summary>
  /// T型のインスタンスを返す。
  /// </summary> 
  public static T Instance
  {
    get 
    {
      // Unity's null check is also true after the cached object is destroyed, so the lookup
      // repeats. FindObjectOfType finds only active objects. If none is found it logs and returns
      // null.
      if(instance == null)
      {
        instance = (T)FindObjectOfType(typeof(T));
        if(instance == null)
        {
          Debug.LogError("An instance of " + typeof(T) + " is needed in the scene, but there is none.");
        }
      }
      return instance;
    }
  }
}
