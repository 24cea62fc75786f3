using System;
using System.Collections;

namespace AssemblyCSharp
{
  /// <summary>
  /// Everything a save file holds. The Hashtables keep string keys and bool, int or string values.
  /// </summary>
  [Serializable]
  public class SaveData
  {
    public string unitySceneName = string.Empty;
    public string togglePanelName;
    public string[] chatStrings = new string[0];
    public Hashtable smallKeys = new Hashtable();
    public Hashtable bigKeys = new Hashtable();
    public Hashtable progRate = new Hashtable();
    public Hashtable counter = new Hashtable();
    public Hashtable slot = new Hashtable();
    public Hashtable animeTrigger = new Hashtable();
    public ChatState chatState;
    public SimpleInfo kakudaiInfo;

    // PlaceManager's current place, scene, local and content x
    public string placeName;
    public string sceneName;
    public string localName;
    public float contentX;
  }
}
