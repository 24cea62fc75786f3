using UnityEngine;
using System.Collections.Generic;

public class CommandJumpScene : ICommand
{

  // -------------- property -------------
  public string Tag
  {
    get {return "jump";}
  }

  // -------------- method ---------------
  public void Command(Dictionary<string, string> command)
  {
    string next = command["next"];
    string time = command["time"];
    string type = command["type"];
    string color = command["color"];
    string clearUSN = command["clearUSN"];
    // When clearUSN is true, the saved scene name is emptied before the jump starts.
    bool sw = System.Convert.ToBoolean(clearUSN);
    if(sw)
    {
      SingletonMonoBehaviour<SaveLoadManager>.Instance.data.unitySceneName = string.Empty;
    }
    // float.Parse follows the current culture's decimal separator.
    SingletonMonoBehaviour<ScenarioManager>.Instance.JumpScene(next, float.Parse(time), type, color);
  }
}
