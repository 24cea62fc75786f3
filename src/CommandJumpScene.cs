/*
 * Handles the "jump" scenario command, which fades out and moves to the scene named by "next"
 * using the given time, fade type and color. All five arguments must be present, or the dictionary
 * lookup throws.
 */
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
    // When clearUSN is "true", the scene name stored in save data is emptied before the jump
    // starts.
    bool sw = System.Convert.ToBoolean(clearUSN);
    if(sw)
    {
      SingletonMonoBehaviour<SaveLoadManager>.Instance.data.unitySceneName = string.Empty;
    }
    // Scenario times are written with a dot whatever the device's culture.
    SingletonMonoBehaviour<ScenarioManager>.Instance.JumpScene(next, float.Parse(time, System.Globalization.CultureInfo.InvariantCulture), type, color);
  }
}
