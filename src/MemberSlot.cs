using UnityEngine;

/// <summary>
/// A companion slot; MemberManager gives it its key ("MemberSlot1" ...).
/// </summary>
public class MemberSlot : MonoBehaviour {
    string key;

    public void SetKey(string key) {
        this.key = key;
    }
}
