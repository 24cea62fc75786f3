/*
 * Handles the "text" scenario command by giving its "text" argument to TextControllManager as the
 * next line to display.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommandText : ICommand
{

  // -------------- property -------------
  public string Tag
  {
    get {return "text";}
  }

  // -------------- method ---------------
  public void Command(Dictionary<string, string> command)
  {
    string text = command["text"];
    SingletonMonoBehaviour<TextControllManager>.Instance.SetNextLine(text);
  }
}
