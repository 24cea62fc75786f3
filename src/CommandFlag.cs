/*
 * Handles the "flag" scenario command by parsing "value" as a boolean and storing it under "key"
 * in FlagManager. The "type" argument chooses the small or big flag set.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommandFlag : ICommand
{

  // -------------- statement -------------
  static Dictionary<string, int> ci;

  // -------------- property -------------
  public string Tag
  {
    get {return "flag";}
  }

  // -------------- method ---------------
  public void Command(Dictionary<string, string> command)
  {
    string tag = command["type"];
    string key = command["key"];
    string value = command["value"];
    // Convert.ToBoolean accepts "true" or "false" in any letter case; any other text throws
    // FormatException.
    bool v2 = System.Convert.ToBoolean(value);

    // A type other than "small" or "big" is ignored without error.
    switch(tag)
    {
    case "small":
      SingletonMonoBehaviour<FlagManager>.Instance.SetSmallFlag(key, v2);
      break;
    case "big":
      SingletonMonoBehaviour<FlagManager>.Instance.SetBigFlag(key, v2);
      break;
    }
    
  }
}
