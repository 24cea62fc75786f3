/*
 * Handles the "sound" scenario command by playing the sound effect named in "name" through
 * SoundManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommandSound : ICommand
{

  // -------------- property -------------
  public string Tag
  {
    get {return "sound";}
  }

  // -------------- method ---------------
  public void Command(Dictionary<string, string> command)
  {
    string name = command["name"];
    SingletonMonoBehaviour<SoundManager>.Instance.PlaySe(name, -1);
  }
}
