/*
 * Handles the "img" scenario command in two phases. PreCommand loads the texture named by "image"
 * ahead of time. Command loads it again through TextureresourceManager, finds the layer named by
 * "name", and updates that layer's image with a fade lasting "time" seconds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CommandUpdateImage : ICommand, IPreCommand
{
  // -------------- property -------------
  public string Tag
  {
    get {return "img";}
  }

  // -------------- method ---------------
  public void PreCommand(Dictionary<string, string> command)
  {
    Debug.Log("PreCommand");
    string path = command["image"];
    SingletonMonoBehaviour<TextureresourceManager>.Instance.Load(path);
  }

  public void Command(Dictionary<string, string> command)
  {
    string path = command["image"];
    string objectName = command["name"];
    string time = command["time"];
    // Layer components tag themselves "Layer" in Awake, so only those objects are searched.
    GameObject[] layers = GameObject.FindGameObjectsWithTag("Layer");
    // If no layer matches the name, Array.Find returns null and the GetComponent call below
    // throws.
    GameObject layer = Array.Find(layers, item =>
                                  {
                                  return item.name == objectName;
                                  });
    layer.GetComponent<Layer>().UpdateTexture(SingletonMonoBehaviour<TextureresourceManager>.Instance.Load(path), float.Parse(time, System.Globalization.CultureInfo.InvariantCulture));
  }
}
