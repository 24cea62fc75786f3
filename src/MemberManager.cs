/*
 * Runs a five-slot companion list: Init loads member definitions from a JSON TextAsset and binds
 * MemberSlot1–5, SetMemberByID and SetMemberByIdWithSlotNumber add face icons, and
 * removeMemberById takes one out and packs the rest down. As with items, each slot change goes
 * both to memberIconArray and to FlagManager under one "MemberSlotN" key, and an add without a key
 * takes slot memberCount. Selecting a face clears any item selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class MemberManager : SingletonMonoBehaviour <MemberManager>
{

	const int MAX_COUNT = 5;

	/// <summary>
	/// A repeated id in the JSON keeps the last definition.
	/// </summary>
	Dictionary<string, MemberInfo> memberData = new Dictionary<string, MemberInfo> ();

	/// <summary>
	/// Selected slot 1–5, or 0 for none.
	/// </summary>
	int selectedSlotNumber;

	[SerializeField] string dataPath;

	Transform memberPanel;

	MemberSlot slot1;
	Transform slot1_waku;
	MemberSlot slot2;
	Transform slot2_waku;
	MemberSlot slot3;
	Transform slot3_waku;
	MemberSlot slot4;
	Transform slot4_waku;
	MemberSlot slot5;
	Transform slot5_waku;

	/// <summary>
	/// Raised by AddMemberIcon before the icon exists, lowered by removeMemberById.
	/// </summary>
	int memberCount;

	/// <summary>
	/// Filled only by Add in Init, so Init can run once per instance; a second call throws
	/// ArgumentException on the repeated keys.
	/// </summary>
	Dictionary<string,RectTransform> memberSlotArray = new Dictionary<string, RectTransform> ();
	Dictionary<string,Transform> wakuSlotArray = new Dictionary<string, Transform> ();
	Dictionary<string,FaceIcon> memberIconArray = new Dictionary<string, FaceIcon> ();

	public Transform faceIconPrefab; 
	/// <summary>
	/// Caches GetLeader's result; while no leader exists the field stays null, so each read
	/// searches again.
	/// </summary>
	public MemberInfo Leader
	{
		get {
			return leader ?? (leader = GetLeader());
		}
	}
	MemberInfo leader;

	[HideInInspector]
	public MemberInfo selectedInfo;

	void Awake ()
	{
		//シーン上にすでにSingletonMonoBehaviourのインスタンスが作られていたら、このGameObjectは削除
		if(this != MemberManager.Instance)
		{
			// Only the first instance runs Init.
			Destroy(this);
			return;
		}
		//もし、最初のシーン以外から来たら、ここでデータを初期化
		Init();
	}
	void Start ()
	{
	}
	void Update ()
	{
	}

	public void Init()
	{
		memberPanel = GameObject.Find ("MemberPanel").transform;

		GameObject slot1_Obj = GameObject.Find ("MemberSlot1");
		slot1 = slot1_Obj.GetComponent<MemberSlot> ();
		slot1_waku = slot1_Obj.transform.FindChild("Waku");

		GameObject slot2_Obj = GameObject.Find ("MemberSlot2");
		slot2 = slot2_Obj.GetComponent<MemberSlot> ();
		slot2_waku = slot2_Obj.transform.FindChild("Waku");

		GameObject slot3_Obj = GameObject.Find ("MemberSlot3");
		slot3 = slot3_Obj.GetComponent<MemberSlot> ();
		slot3_waku = slot3_Obj.transform.FindChild("Waku");
		GameObject slot4_Obj = GameObject.Find ("MemberSlot4");
		slot4 = slot4_Obj.GetComponent<MemberSlot> ();
		slot4_waku = slot4_Obj.transform.FindChild("Waku");
		GameObject slot5_Obj = GameObject.Find ("MemberSlot5");
		slot5 = slot5_Obj.GetComponent<MemberSlot> ();
		slot5_waku = slot5_Obj.transform.FindChild("Waku");

		// Each element needs string id, resource, font, name, color and desc and bool leader; a
		// missing leader throws on the cast.
		TextAsset _textAsset = Resources.Load ("Data" + dataPath) as TextAsset;
		string source = _textAsset.text;

		IList jsonArray = (IList)Json.Deserialize (source);
		foreach (IDictionary jsonData in jsonArray) {

			string _id = (string)jsonData ["id"];
			string _resource = (string)jsonData ["resource"];
			string _font = (string)jsonData ["font"];
			string _name = (string)jsonData ["name"];
			string _color = (string)jsonData ["color"];
			string _desc = (string)jsonData ["desc"];
			bool _leader = (bool)jsonData ["leader"];

			Debug.Log ("id: " + _id + " name: " + _name + " color:" + _color + " desc:" + _desc + " leader:" + _leader);

			MemberInfo _info = new MemberInfo (_id, _resource, _font, _name, _color, _desc, _leader);
			memberData [_id] = _info;
		} 
		//スロット管理の初期化
		memberSlotArray.Add ("MemberSlot1", slot1.GetComponent<RectTransform>()); 
		memberSlotArray.Add ("MemberSlot2", slot2.GetComponent<RectTransform>()); 
		memberSlotArray.Add ("MemberSlot3", slot3.GetComponent<RectTransform>()); 
		memberSlotArray.Add ("MemberSlot4", slot4.GetComponent<RectTransform>()); 
		memberSlotArray.Add ("MemberSlot5", slot5.GetComponent<RectTransform>());

		memberIconArray.Add ("MemberSlot1", null); 
		memberIconArray.Add ("MemberSlot2", null); 
		memberIconArray.Add ("MemberSlot3", null); 
		memberIconArray.Add ("MemberSlot4", null); 
		memberIconArray.Add ("MemberSlot5", null);

		wakuSlotArray.Add ("waku1", slot1_waku);
		wakuSlotArray.Add ("waku2", slot2_waku);
		wakuSlotArray.Add ("waku3", slot3_waku);
		wakuSlotArray.Add ("waku4", slot4_waku);
		wakuSlotArray.Add ("waku5", slot5_waku);

		slot1.SetKey ("MemberSlot1");
		slot2.SetKey ("MemberSlot2");
		slot3.SetKey ("MemberSlot3");
		slot4.SetKey ("MemberSlot4");
		slot5.SetKey ("MemberSlot5");

		Resources.UnloadAsset (_textAsset);
	}

	/// <summary>
	/// Returns the first leader in memberData's enumeration order, or null.
	/// </summary>
	public MemberInfo GetLeader()
	{
		foreach (KeyValuePair<string, MemberInfo> pair in memberData) {
			Debug.Log ("::Key > " + pair.Key + " Value > " + pair.Value);
			if (pair.Value.leader)
				return pair.Value;
		}
		return null;
	}

	public MemberInfo GetMemberInfo(string id)
	{
		return memberData [id];
	}

	/// <summary>
	/// Returns the key of the first slot whose icon has this id; null means no match.
	/// </summary>
	string GetSlotKeyNameById(string id)
	{
		string slotKey = null;
		foreach (KeyValuePair<string, FaceIcon> pair in memberIconArray) {
			FaceIcon ic = pair.Value;
			if (ic.info.id == id) {
				slotKey = pair.Key;
				break;
			}
		}
		return slotKey;
	}

	/// <summary>
	/// memberCount rises first; a null key puts the icon in slot memberCount, and a key like
	/// "MemberSlot2" gives 2, since Substring(10, 1) skips the ten letters of "MemberSlot". Returns
	/// false when full.
	/// </summary>
	bool AddMemberIcon(MemberInfo info, string key = null)
	{
		Debug.Log ("AddMember");

		if (memberCount >= MAX_COUNT) {
			Debug.Log ("これ以上メンバーを追加できません ");
			return false;
		}
		memberCount++;

		if(key == null){
			//ロードした時はNULLで入ってくる
			StartCoroutine (WaitForSlot (info, memberCount));
		} else {
			//途中でメンバーを追加した時は何番スロットに入ったかわかるので、それを計算して渡す
			int slotNum = int.Parse (key.Substring (10,1));
			StartCoroutine (WaitForSlot (info, slotNum));
		}
		return true;

	}

	/// <summary>
	/// Polls each frame until the slot's anchoredPosition.x is nonzero, then creates the face icon,
	/// names it by member id for GetIconById, and records it in memberIconArray and FlagManager.
	/// </summary>
	IEnumerator WaitForSlot(MemberInfo info, int count)
	{
		while(true){
			if(memberSlotArray["MemberSlot"+count].anchoredPosition.x != 0)
			{
				RectTransform iconRectTrans = Instantiate (faceIconPrefab) as RectTransform;
				FaceIcon faceIcon = iconRectTrans.GetComponent <FaceIcon> ();
				faceIcon.SetFace (info, count);

				iconRectTrans.name = info.id;
				iconRectTrans.SetParent (memberPanel.gameObject.transform, false);

				iconRectTrans.anchoredPosition = memberSlotArray ["MemberSlot" + (count)].anchoredPosition;

				memberIconArray ["MemberSlot" + (count)] = faceIcon;

				SingletonMonoBehaviour<FlagManager>.Instance.SetSlotValue ("MemberSlot" + (count), info.id);
				yield break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// On success useMessage false skips only the chat line; the panel still switches. A full list
	/// always gets the refusal line, whatever useMessage says.
	/// </summary>
	public bool SetMemberByID(string id, bool useMessage = true, string mes = "")
	{
		MemberInfo info = memberData [id];
		bool addOK = AddMemberIcon (info);
		//メッセージ指定があったら出力
		if (addOK) {
			if(useMessage){
				// An empty mes falls back to a line built from the member's name.
				if (mes != string.Empty) {
					SingletonMonoBehaviour<ChatManager>.Instance.ExecuteChatString(mes);
				} else {
					SingletonMonoBehaviour<ChatManager>.Instance.ExecuteChatString (info.name + "が同行者に加わった");
				}
			}
			SingletonMonoBehaviour<ViewerManager>.Instance.SetItemAndMemberPanel ("memberpanel");

		} else {
			SingletonMonoBehaviour<ChatManager>.Instance.ExecuteChatString ("これ以上同行できない");
		}
		return addOK;
	}

	/// <summary>
	/// key must read "MemberSlotN"; no message or panel switch follows.
	/// </summary>
	public bool SetMemberByIdWithSlotNumber(string id, string key)
	{
		Debug.Log ("   SetMemberByID");
		MemberInfo info = memberData [id];
		bool addOK = AddMemberIcon (info, key);
		return addOK;
	}

	public void removeMemberById(string id)
	{
		Debug.Log ("removeMemberById: > " + id);

		// id must be in a slot, or the lookup below gets a null key and throws
		// ArgumentNullException.
		string slotKey = GetSlotKeyNameById (id);
		//iconも取得しておく
		FaceIcon icon = memberIconArray[slotKey];
		// A selected member that leaves takes its selection and frame with it.
		if (selectedSlotNumber == icon.slotNumber) UnSelect ();

		//オブジェクト破棄
		Destroy (icon.gameObject);
		memberIconArray[slotKey] = null;
		//システム上の持ち方配列にも反映
		SingletonMonoBehaviour<FlagManager>.Instance.SetSlotValue (slotKey, null);
		// Lowering memberCount keeps the next keyless add right after the last packed icon.
		memberCount--;

		//つぎからアイコンオブジェクトを削除した時用に自身の値を保持しとく
		int removeSlotNumber = icon.slotNumber;


		SingletonMonoBehaviour<ViewerManager>.Instance.SetItemAndMemberPanel ("memberpanel");

		//削除した時点より後ろの物を１ずつ下げて参照情報とオブジェクトを更新
		List<string> keyList = new List<string>(memberIconArray.Keys);
		// Keys were copied first because the loop writes into memberIconArray.
		foreach(string memberSlotKey in keyList)
		{
			// The slot number is read from the key, e.g. "MemberSlot4" gives 4; removing slot 2 of
			// four moves 3 to 2 and 4 to 3, carrying each FlagManager value along.
			int _currentSlotNum = int.Parse( memberSlotKey.Substring(10,1));	//KEY文字列からスマート数字を取り出す

			if(_currentSlotNum > removeSlotNumber){
				FaceIcon ic = memberIconArray[memberSlotKey];

				if (ic == null) {
					continue;
				}

				ic.slotNumber--;
				int nextNum = ic.slotNumber + 1;
				string memberID = SingletonMonoBehaviour<FlagManager>.Instance.GetSlotValue ("MemberSlot" + nextNum);
				SingletonMonoBehaviour<FlagManager>.Instance.SetSlotValue ("MemberSlot" + ic.slotNumber, memberID);
				SingletonMonoBehaviour<FlagManager>.Instance.SetSlotValue ("MemberSlot" + nextNum, null);
				memberIconArray ["MemberSlot" + ic.slotNumber] = ic;
				memberIconArray ["MemberSlot" + nextNum] = null;
				ic.MoveSlot (memberSlotArray ["MemberSlot" + ic.slotNumber]);
			} 
		}
	}
		
	//クリック時の処理
	public void OnClickIcon(MemberInfo info, int slotNumber)
	{
		Debug.Log ("OnClickMemberFace");
		// A second click on the selected face deselects it; another face clears both managers'
		// selections before lighting its Waku child and showing its desc.
		if (selectedSlotNumber == slotNumber) {
			UnSelect ();
		} else {
			UnSelect ();
			SingletonMonoBehaviour<ItemManager>.Instance.UnSelect ();

			selectedSlotNumber = slotNumber;
			selectedInfo = info;
			wakuSlotArray["waku"+selectedSlotNumber].gameObject.SetActive (true);
			SingletonMonoBehaviour<MessageManager>.Instance.ShowMessage (info.desc);
		}
	}

	//長押し
	public void OnLongPressIcon(MemberInfo info, int slotNumber)
	{
		// A long press on the member ViewerManager is using deselects it and closes the view;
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
			selectedInfo = null;
		}
	}

	public FaceIcon GetIconById(string id)
	{
		Debug.Log ("GetIconById  id >> " + id);
		// Finds the icon by the id WaitForSlot named it with; a missing id throws on GetComponent.
		Transform faceIcon = memberPanel.FindChild (id);
		return faceIcon.GetComponent<FaceIcon> ();
	}
}
