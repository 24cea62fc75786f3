/*
 * Runs a five-slot item inventory: InitData loads item definitions from a JSON TextAsset and binds
 * ItemSlot1–5, the SetItemById methods add icons, and UseItem, RemoveItemIconById_Force and
 * ChangeInfo alter them. Icons stay packed from slot 1: an add without a slot key takes slot
 * itemCount, and a removal shifts each later icon down one. Every change is written both to
 * itemIconArray and to FlagManager under the same "ItemSlotN" key. Selecting an item here clears
 * MemberManager's selection, and selecting a member there clears this one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class ItemManager :  SingletonMonoBehaviour <ItemManager>
{

	const int MAX_COUNT = 5;

	/// <summary>
	/// Selected slot 1–5, or 0 for none.
	/// </summary>
	int selectedSlotNumber;
	[HideInInspector]
	public bool selected;
	[HideInInspector]
	public ItemInfo selectedInfo;

	[SerializeField] string dataPath;
	Dictionary<string, ItemInfo> itemData;

	Transform itemPanel;

	ItemSlot slot1;
	Transform slot1_waku;
	ItemSlot slot2;
	Transform slot2_waku;
	ItemSlot slot3;
	Transform slot3_waku;
	ItemSlot slot4;
	Transform slot4_waku;
	ItemSlot slot5;
	Transform slot5_waku;

	/// <summary>
	/// Raised by AddItemIcon before the icon exists and lowered by RemoveItemIcon.
	/// </summary>
	int itemCount;

	/// <summary>
	/// Keyed "ItemSlotN", or "wakuN" for each slot's Waku child; empty slots hold null in
	/// itemIconArray.
	/// </summary>
	Dictionary<string,RectTransform> itemSlotArray;
	Dictionary<string,Transform> wakuSlotArray;
	Dictionary<string,ItemIcon> itemIconArray;

	public Transform itemIconPrefab; 

	Transform addedIcon;

	/// <summary>
	/// When true, each accepted add calls TutorialManager.KirikaeTutorialOn.
	/// </summary>
	public bool tutorialModeKirikae;

	/// <summary>
	/// Every slot holds an item, so AddItemIcon refuses the next one.
	/// </summary>
	public bool IsFull {
		get { return itemCount >= MAX_COUNT; }
	}

	public void Awake ()
	{
		//シーン上にすでにSingletonMonoBehaviourのインスタンスが作られていたら、このGameObjectは削除
		if(this != ItemManager.Instance)
		{
			// Only the first instance runs InitData; a later copy removes itself before reaching
			// it.
			Destroy(this);
			return;
		}
		//もし、最初のシーン以外から彼処来たら、ここでデータを初期化
		InitData();
	}

	void Start ()
	{
	}

	void Update ()
	{
	}

	public void clearInfo()
	{
		itemData = new Dictionary<string, ItemInfo> ();
	}

	public void InitData()
	{
		Debug.Log ("ItemManager::InitData()");

		itemPanel = GameObject.Find ("ItemPanel").transform;

		GameObject slot1_Obj = GameObject.Find ("ItemSlot1");
		slot1 = slot1_Obj.GetComponent<ItemSlot> ();
		slot1_waku = slot1_Obj.transform.FindChild("Waku");

		GameObject slot2_Obj = GameObject.Find ("ItemSlot2");
		slot2 = slot2_Obj.GetComponent<ItemSlot> ();
		slot2_waku = slot2_Obj.transform.FindChild("Waku");

		GameObject slot3_Obj = GameObject.Find ("ItemSlot3");
		slot3 = slot3_Obj.GetComponent<ItemSlot> ();
		slot3_waku = slot3_Obj.transform.FindChild("Waku");

		GameObject slot4_Obj = GameObject.Find ("ItemSlot4");
		slot4 = slot4_Obj.GetComponent<ItemSlot> ();
		slot4_waku = slot4_Obj.transform.FindChild("Waku");

		GameObject slot5_Obj = GameObject.Find ("ItemSlot5");
		slot5 = slot5_Obj.GetComponent<ItemSlot> ();
		slot5_waku = slot5_Obj.transform.FindChild("Waku");

		clearInfo ();
		//スロット管理の初期化
		itemSlotArray = new Dictionary<string, RectTransform>();
		wakuSlotArray = new Dictionary<string, Transform>();
		itemIconArray = new Dictionary<string, ItemIcon>();


		// "Data" is joined straight to dataPath, so a dataPath of "/Items" loads "Data/Items".
		TextAsset _textAsset = Resources.Load ("Data" + dataPath) as TextAsset;
		string source = _textAsset.text;

		IList jsonArray = (IList)Json.Deserialize (source);
		// Each element needs string id, resource, name and desc and bool isKey and recycle; a
		// missing bool throws on the cast, and a repeated id keeps the last entry.
		foreach (IDictionary jsonData in jsonArray) {

			string _id = (string)jsonData ["id"];
			string _resource = (string)jsonData ["resource"];
			string _name = (string)jsonData ["name"];
			string _desc = (string)jsonData ["desc"];
			bool _isKey = (bool)jsonData ["isKey"];
			bool _recycle = (bool)jsonData ["recycle"];

			ItemInfo _info = new ItemInfo (_id, _resource, _name, _desc, _isKey, _recycle);
			itemData [_id] = _info;
		} 
		itemSlotArray.Add ("ItemSlot1", slot1.GetComponent<RectTransform>()); 
		itemSlotArray.Add ("ItemSlot2", slot2.GetComponent<RectTransform>()); 
		itemSlotArray.Add ("ItemSlot3", slot3.GetComponent<RectTransform>()); 
		itemSlotArray.Add ("ItemSlot4", slot4.GetComponent<RectTransform>()); 
		itemSlotArray.Add ("ItemSlot5", slot5.GetComponent<RectTransform>());

		itemIconArray.Add ("ItemSlot1", null); 
		itemIconArray.Add ("ItemSlot2", null); 
		itemIconArray.Add ("ItemSlot3", null); 
		itemIconArray.Add ("ItemSlot4", null); 
		itemIconArray.Add ("ItemSlot5", null);

		wakuSlotArray.Add ("waku1", slot1_waku);
		wakuSlotArray.Add ("waku2", slot2_waku);
		wakuSlotArray.Add ("waku3", slot3_waku);
		wakuSlotArray.Add ("waku4", slot4_waku);
		wakuSlotArray.Add ("waku5", slot5_waku);

		slot1.SetKey ("ItemSlot1");
		slot2.SetKey ("ItemSlot2");
		slot3.SetKey ("ItemSlot3");
		slot4.SetKey ("ItemSlot4");
		slot5.SetKey ("ItemSlot5");

		Resources.UnloadAsset (_textAsset);
	}

	/// <summary>
	/// Reserves a slot by raising itemCount first. A null key puts the icon in slot itemCount, so
	/// with two items held it goes to slot 3; a key like "ItemSlot4" gives 4, since Substring(8, 1)
	/// skips the eight letters of "ItemSlot".
	/// </summary>
	Transform AddItemIcon(ItemInfo info, string key = null)
	{
		Debug.Log ("AddItem");
		if (itemCount >= MAX_COUNT) {
			SingletonMonoBehaviour<ChatManager>.Instance.ExecuteChatString ("これ以上は持てない");
			return null;
		}

		itemCount++;

		if (key == null) {
			//ロードした時はNULLで入ってくる
			StartCoroutine (WaitForSlot (info, itemCount));
		} else {
			//途中でアイテムを入手した時は何番スロットに入ったかわかるので、それを計算して渡す
			int slotNum = int.Parse (key.Substring (8,1));
			StartCoroutine (WaitForSlot (info, slotNum));
		}
		if (tutorialModeKirikae) {
			SingletonMonoBehaviour<TutorialManager>.Instance.KirikaeTutorialOn ();
		}
		// StartCoroutine runs WaitForSlot up to its first yield at once, so addedIcon is the new
		// icon only if the slot was already positioned; otherwise it still holds an earlier one.
		return addedIcon;

	}

	/// <summary>
	/// Polls each frame until the slot's anchoredPosition.x is nonzero, then creates the icon,
	/// names it by item id for GetItemIconById, and records it in itemIconArray and FlagManager.
	/// </summary>
	IEnumerator WaitForSlot(ItemInfo info, int count)
	{
		Debug.Log ("WaitForSlot count > " + count );
		while(true){

			if(itemSlotArray["ItemSlot"+count].anchoredPosition.x != 0)
			{
				RectTransform iconRectTrans = Instantiate (itemIconPrefab) as RectTransform;
				ItemIcon itemIcon = iconRectTrans.GetComponent <ItemIcon> ();
				itemIcon.SetFace (info, count);

				iconRectTrans.name = info.id;
				iconRectTrans.SetParent (itemPanel, false);

				iconRectTrans.anchoredPosition = itemSlotArray ["ItemSlot" + (count)].anchoredPosition;

				itemIconArray ["ItemSlot" + (count)] = itemIcon;
				SingletonMonoBehaviour<FlagManager>.Instance.SetSlotValue ("ItemSlot" + (count), info.id);
				addedIcon = iconRectTrans.transform;
				yield break;
			}
			yield return null;
		}
	}

	//メッセージ含め、入り口はここ
	public Transform SetItemById(string id, string key = "")
	{
		// An unknown id throws KeyNotFoundException. key names a MessageManager entry, not a slot:
		// the item always takes the next slot, and key only picks the message.
		ItemInfo info = itemData [id];
		// A full inventory gets only AddItemIcon's refusal: no obtained message, sound or panel.
		if (IsFull) return AddItemIcon (info, null);
		Transform icon = AddItemIcon (info, null);

		if (string.IsNullOrEmpty (key)) {
			SingletonMonoBehaviour<ChatManager>.Instance.ExecuteChatString ("withMes:" + info.name + " を手に入れた");
			SingletonMonoBehaviour<MessageManager>.Instance.ShowMessage (info.name + " を手に入れた");
		} else {
			MessageInfo info2 = SingletonMonoBehaviour<MessageManager>.Instance.GetInfo (key);
			SingletonMonoBehaviour<ChatManager>.Instance.ExecuteChatString(info2.message);
			SingletonMonoBehaviour<MessageManager>.Instance.ShowMessageWithKey(key,false);
		}

		// In CONTINUE_MODE only the sound is skipped; messages and the panel switch still run.
		if (!SingletonMonoBehaviour<GameManager>.Instance.CONTINUE_MODE) {
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySe ("getitem",-1);
		} 
		SingletonMonoBehaviour<ViewerManager>.Instance.SetItemAndMemberPanel ("itempanel");

		return icon;
	}

	public Transform SetItemByIdWithNoMessage(string id)
	{
		// Like SetItemById without messages or the panel switch.
		ItemInfo info = itemData [id];
		if (IsFull) return AddItemIcon (info, null);
		Transform icon = AddItemIcon (info, null);
		if (!SingletonMonoBehaviour<GameManager>.Instance.CONTINUE_MODE) {
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySe ("getitem",-1);
		} 
		return icon;
	}

	public Transform SetItemByIdWithSlotKey(string id, string key)
	{
		Debug.Log ("   SetItemByIdWithSlotKey");
		// key must read "ItemSlotN"; no message or sound follows, but the add still counts toward
		// MAX_COUNT.
		ItemInfo info = itemData [id];
		Transform icon = AddItemIcon (info, key);
		return icon;
	}

	public void OnClickIcon(ItemInfo info, int slotNumber)
	{
		Debug.Log ("OnClickItemIcon");
		// A second click on the selected slot deselects it; another slot first clears this
		// selection and MemberManager's, so at most one item or member is selected.
		if (selectedSlotNumber == slotNumber) {
			UnSelect ();
		} else {
			UnSelect ();
			SingletonMonoBehaviour<MemberManager>.Instance.UnSelect ();

			selectedSlotNumber = slotNumber;
			selected = true;
			selectedInfo = info;
			wakuSlotArray["waku"+selectedSlotNumber].gameObject.SetActive (true);
			SingletonMonoBehaviour<MessageManager>.Instance.ShowMessage (info.desc);
		}
	}

	public void OnLongPressIcon(ItemInfo info, int slotNumber)
	{
		// A long press on the item ViewerManager is using deselects it and closes the view;
		// otherwise ShowKakudaiView opens.
		if (SingletonMonoBehaviour<ViewerManager>.Instance.usingID == info.id) {
			UnSelect ();
			SingletonMonoBehaviour<ViewerManager>.Instance.CloseView ();
		} else {
			SingletonMonoBehaviour<ViewerManager>.Instance.ShowKakudaiView (info);
		}
	}

	public void UnSelect()
	{
		if (selectedSlotNumber != 0) {
			wakuSlotArray ["waku" + selectedSlotNumber].gameObject.SetActive (false);
			selectedSlotNumber = 0;
			selected = false;
			selectedInfo = null;
		}
	}

	//使用したとき
	public void UseItem(SimpleInfo info, string key)
	{
		// Needs a selection: with selectedSlotNumber 0 the "ItemSlot0" lookup below throws, and
		// key must exist in MessageManager.
		Debug.Log ("useItem" + selectedSlotNumber);

		MessageInfo usemesInfo = SingletonMonoBehaviour<MessageManager>.Instance.GetInfo (key);
		//もし、使用用メッセージが指定されていたら、そちらを優先表示させる
		if (!string.IsNullOrEmpty (usemesInfo.messageUse)) {
			SingletonMonoBehaviour<ChatManager>.Instance.ExecuteChatString(usemesInfo.messageUse);
			SingletonMonoBehaviour<MessageManager>.Instance.ShowMessageWithKey(key, true);
		} else {
			SingletonMonoBehaviour<ChatManager>.Instance.ExecuteChatString(info.name + " を使った");
			SingletonMonoBehaviour<MessageManager>.Instance.ShowMessage (info.name + " を使った");
		}


		// Removal comes before UnSelect, which resets selectedSlotNumber to 0; recycle items stay
		// in their slot.
		if (!itemIconArray ["ItemSlot" + selectedSlotNumber].info.recycle) {
			RemoveItemIcon (selectedSlotNumber);
		}
		UnSelect ();

	}

	public void RemoveItemIconById_Force(string id)
	{
		//AdventureSceneから他データのままLoadした場合にアイテムIDで削除をしたい場合
		List<string> keyList = new List<string>(itemIconArray.Keys);

		// Stays 0 when nothing matches, since slots start at 1; with duplicates only the first
		// match in key order is removed.
		int count = 0;
		foreach(string _key in keyList)
		{ 
			ItemIcon ic = itemIconArray[_key];
			if(ic != null && ic.info.id == id){
				count = ic.slotNumber;
				break;
			}
		}
		if (count == 0) {
			Debug.Log ("削除対象アイテムが見つかりません");
			return;
		}

		RemoveItemIcon (count);
	}

	void RemoveItemIcon(int removeNum)
	{
		// Empties the slot, then moves each icon above removeNum down one: removing slot 2 of four
		// sends 3 to 2 and 4 to 3, moving each FlagManager value along and nulling its old key.
		ItemIcon removeIcon = itemIconArray ["ItemSlot" + removeNum];
		Destroy (removeIcon.gameObject);

		SingletonMonoBehaviour<FlagManager>.Instance.SetSlotValue ("ItemSlot" + removeNum,null);
		itemIconArray ["ItemSlot" + removeNum] = null;
		itemCount--;

		//取れたやつより後ろを一つ手前に移動する
		List<string> keyList = new List<string>(itemIconArray.Keys);

		// Keys were copied into keyList because the loop writes into itemIconArray.
		foreach(string _key in keyList)
		{  
			Debug.Log ("KEY >>> " + _key);
			ItemIcon ic = itemIconArray[_key];

			if (ic == null) {
				Debug.Log ("ICON == NULL");
				continue;
			}

			Debug.Log ("icon.slotNumber > " + ic.slotNumber + " removeNum > " + removeNum);
			if(ic.slotNumber > removeNum){
				int _current = ic.slotNumber;
				ic.slotNumber--;
				string itemID = SingletonMonoBehaviour<FlagManager>.Instance.GetSlotValue ("ItemSlot"+_current);
				SingletonMonoBehaviour<FlagManager>.Instance.SetSlotValue ("ItemSlot"+ic.slotNumber, itemID);
				SingletonMonoBehaviour<FlagManager>.Instance.SetSlotValue ("ItemSlot"+_current, null);
				itemIconArray ["ItemSlot" + ic.slotNumber] = ic;
				itemIconArray ["ItemSlot" + _current] = null;
				ic.MoveSlot (itemSlotArray ["ItemSlot" + ic.slotNumber]);
			} 

		}
	}


	ItemIcon GetItemIconById(string id)
	{
		// Finds the icon by the id WaitForSlot named it with; with duplicates the first child
		// found wins, and a missing id throws on GetComponent.
		Transform _itemIcon = itemPanel.FindChild (id);
		return _itemIcon.GetComponent<ItemIcon> ();
	}

	public void ChangeInfo(string fromId, string toId)
	{
		// The icon stays in its slot; only its ItemInfo and that slot's FlagManager value switch
		// to toId.
		ItemIcon _icon = GetItemIconById (fromId);
		ItemInfo _info = itemData [toId];
		_icon.SetInfo (_info);
		SingletonMonoBehaviour<FlagManager>.Instance.SetSlotValue ("ItemSlot"+_icon.slotNumber, _info.id);
	}

}
