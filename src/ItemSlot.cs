using UnityEngine;

/// <summary>
/// An inventory slot; ItemManager gives it its key ("ItemSlot1" ...).
/// </summary>
public class ItemSlot : MonoBehaviour {
    string key;

    public void SetKey(string key) {
        this.key = key;
    }
}
