/*
 * Handles the "wait" scenario command by parsing "time" as seconds in invariant culture, so "0.5"
 * means half a second, and asking ScenarioManager to pause.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommandWait : ICommand
{

  // -------------- property -------------
  public string Tag
  {
    get {return "wait";}
  }

  // -------------- method ---------------
  public void Command(Dictionary<string, string> command)
  {
    string time = command["time"];
    float wait = float.Parse(time, System.Globalization.CultureInfo.InvariantCulture);
    SingletonMonoBehaviour<ScenarioManager>.Instance.Wait(wait);
  }
}
