/*
 * Loads message entries from a JSON TextAsset by id and shows text in textForPlace. ShowMessage
 * and ShowMessageWithKey set the text, then FadeOutMessageForPlace restarts an iTween fade that
 * drives SetValueForPlace and ends by hiding the text object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

using UnityEngine.UI;

public class MessageManager : SingletonMonoBehaviour<MessageManager>
{

	RectTransform windowForPlaceRectTrans;
	public Text textForPlace;

	[SerializeField] string dataPath;
	Dictionary<string, MessageInfo> messageData;

	public void Awake ()
	{
		//シーン上にすでにSingletonMonoBehaviourのインスタンスが作られていたら、このGameObjectは削除
		if(this != MessageManager.Instance)
		{
			Destroy(this);
			return;
		}
		//もし、最初のシーン以外から來たら、ここでデータを初期化
		InitData();
	}

	public void InitData()
	{
		TextAsset _textAsset = Resources.Load ("Data" + dataPath) as TextAsset;
		string source = _textAsset.text;

		IList jsonArray = (IList)Json.Deserialize (source);
		// Cleared before filling, so a reload replaces every entry; a repeated id keeps the last.
		clearInfo ();
		foreach(IDictionary jsonData in jsonArray){
			string _id = (string)jsonData["id"];
			string _mes = (string)jsonData["message"];
			string _useMes = (string)jsonData["messageUse"];

			// asobi is optional; each element maps a name, matched against an item id in
			// AsobiText, to the desc shown.
			IList _asobiArray = (IList)jsonData["asobi"];
			Dictionary<string,string> asb = new Dictionary<string, string>();
			if (_asobiArray != null) {
			foreach(IDictionary asobiData in _asobiArray){
				asb[(string)asobiData["name"]] = (string)asobiData["desc"];
			} 
			}
			MessageInfo _info = new MessageInfo (_id, _mes, _useMes, asb);
			messageData [_id] = _info;
		} 
		Resources.UnloadAsset (_textAsset);

		// textForPlace must be assigned, or this throws.
		windowForPlaceRectTrans = textForPlace.GetComponent<RectTransform> ();
	}

	public void clearInfo()
	{
		messageData = new Dictionary<string, MessageInfo> ();
	}

	public MessageInfo GetInfo(string key)
	{
		return messageData [key];
	}

	void Start ()
	{
		//Textを空にしておく
		HideMessage ();
	}

	void Update ()
	{
	}

	public bool AsobiText(string itemID, string key)
	{
		// An unknown key throws; a key without an asobi entry for itemID returns false and shows
		// nothing.
		MessageInfo messageInfo = messageData [key];
		bool findF = false;
		foreach (KeyValuePair<string, string> pair in messageInfo.asobi) {
			if(pair.Key == itemID){
				ShowMessage (pair.Value);
				findF = true;
				break;
			}
		}
		return findF;
	}

	public void ShowMessageWithKey(string key, bool isUse = false)
	{
		Debug.Log ("ShowMessage() key >> " + key);
		MessageInfo info = messageData [key];
		if (isUse) {
			textForPlace.text = info.messageUse;
		} else {
			textForPlace.text = info.message;
		}
		FadeOutMessageForPlace ();
	}


	public void ShowMessage(string mes)
	{
		textForPlace.text = mes;
		FadeOutMessageForPlace ();
	}

	public void HideMessage()
	{
		textForPlace.text = string.Empty;
	}

	void FadeOutMessageForPlace()
	{
		Debug.Log ("FadeOutMessageForPlace");
		// Stopping the running tween lets a new message restart the fade. The text stays fully
		// visible for the 3-second delay, then fades over 1 second, and iTween calls the two
		// handlers below by name, so renaming them breaks the fade.
		iTween.Stop (textForPlace.gameObject);
		textForPlace.color = new Color (255, 255, 255, 1);
		textForPlace.gameObject.SetActive (true);
		iTween.ValueTo (textForPlace.gameObject, iTween.Hash (
			"from", 1.0f,
			"to", 0.0f ,
			"time", 1.0f,
			"delay", 3.0f,
			"onupdate", "SetValueForPlace",
			"onupdatetarget",gameObject,
			"oncomplete","onCompleteFadeForPlace",
			"oncompletetarget",gameObject
		));
	}

	private void SetValueForPlace(float alpha)
	{
		textForPlace.color = new Color (255, 255, 255, alpha);
	}

	private void onCompleteFadeForPlace() 
	{
		textForPlace.gameObject.SetActive (false);
	}

}
