/*
 * Handles the "bgm" scenario command by passing its "name" argument to SoundManager to play
 * background music.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommandBgm : ICommand
{

  // -------------- property -------------
  public string Tag
  {
    get {return "bgm";}
  }

  // -------------- method ---------------
  public void Command(Dictionary<string, string> command)
  {
    string name = command["name"];
    SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm(name);
  }
}
