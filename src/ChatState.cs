/*
 * Chat progress record. The constructor builds its key from the owner object, resets the counter
 * and registers the optional callback with ChatManager under that key. The lines and the counter
 * are set afterwards through the properties.
 */
using System;
using UnityEngine;

[Serializable]
public class ChatState
{
	string _key;
	string[] _com;
	int _counter;

	public ChatState(System.Object obj, string key,Action func = null){
		Debug.Log("<color=red>ChatState</color>");
    _key = Utils.CreateFlagKey(obj, key);
		_counter = 0;
    Debug.Log("<color=blue> (´-ω-｀) </color> >>key >"+_key);

    ChatManager.Instance.AddChatFunc(_key,func);
	}


  public string key{
    get{ return _key; }
  }
  public string[] com{
    get{ return _com; }
    set{ _com = value; }
  }
  public int counter{
    get{ return _counter; }
    set{ _counter = value; }
  }
}
