using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;
using AssemblyCSharp;

/// <summary>
/// Holds the game's state and keeps it in a JSON file under Application.persistentDataPath. Values
/// keep their types through the file: flags come back bools, counts ints.
/// </summary>
public class SaveLoadManager : SingletonMonoBehaviour<SaveLoadManager> {

  public SaveData data = new SaveData();

  string FilePath {
    get { return Path.Combine(Application.persistentDataPath, "save.json"); }
  }

  void Awake() {
    if (this != SaveLoadManager.Instance) {
      Destroy(this);
      return;
    }
  }

  public bool CheckFileExist() {
    return File.Exists(FilePath);
  }

  public void Save() {
    ChatManager chat = (ChatManager)FindObjectOfType(typeof(ChatManager));
    if (chat) {
      data.chatStrings = chat.chatQueue.GetArray();
    }
    var json = new JsonObject();
    foreach (FieldInfo field in typeof(SaveData).GetFields()) {
      json[field.Name] = ToNode(field.GetValue(data));
    }
    Directory.CreateDirectory(Application.persistentDataPath);
    File.WriteAllText(FilePath, json.ToJsonString());
  }

  /// <summary>
  /// False, with data untouched, when the file can't be read.
  /// </summary>
  public bool Load() {
    try {
      JsonObject json = JsonNode.Parse(File.ReadAllText(FilePath)).AsObject();
      var loaded = new SaveData();
      foreach (FieldInfo field in typeof(SaveData).GetFields()) {
        if (json[field.Name] != null) {
          field.SetValue(loaded, FromNode(json[field.Name], field.FieldType));
        }
      }
      data = loaded;
      return true;
    } catch (Exception e) {
      Debug.LogError("SaveLoadManager::Load() " + e.Message);
      return false;
    }
  }

  public void FirstTime() {
    data = new SaveData();
    Save();
  }

  /// <summary>
  /// Fresh play data; the big flags (episodes opened) are kept.
  /// </summary>
  public void InitPlayingData() {
    Hashtable bigKeys = data.bigKeys;
    data = new SaveData();
    data.bigKeys = bigKeys;
  }

  static JsonNode ToNode(object value) {
    if (value is string[] strings) {
      var array = new JsonArray();
      foreach (string s in strings) array.Add(s);
      return array;
    }
    if (value is Hashtable table) {
      var json = new JsonObject();
      foreach (DictionaryEntry entry in table) json[(string)entry.Key] = ToNode(entry.Value);
      return json;
    }
    if (value is ChatState state) {
      return new JsonObject { ["key"] = state.key, ["counter"] = state.counter };
    }
    if (value is SimpleInfo info) {
      return new JsonObject { ["id"] = info.id, ["resource"] = info.resource, ["name"] = info.name, ["desc"] = info.desc };
    }
    if (value is bool b) return JsonValue.Create(b);
    if (value is int i) return JsonValue.Create(i);
    if (value is float f) return JsonValue.Create(f);
    return value == null ? null : JsonValue.Create((string)value);
  }

  static object FromNode(JsonNode node, Type type) {
    if (type == typeof(string[])) {
      JsonArray array = node.AsArray();
      var strings = new string[array.Count];
      for (int i = 0; i < strings.Length; i++) strings[i] = (string)array[i];
      return strings;
    }
    if (type == typeof(Hashtable)) {
      var table = new Hashtable();
      foreach (var pair in node.AsObject()) table[pair.Key] = FromNode(pair.Value, typeof(object));
      return table;
    }
    if (type == typeof(ChatState)) {
      // Rebuilt without its constructor, which registers a callback with the scene's ChatManager.
      var state = (ChatState)RuntimeHelpers.GetUninitializedObject(typeof(ChatState));
      typeof(ChatState).GetField("_key", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(state, (string)node["key"]);
      state.counter = (int)node["counter"];
      return state;
    }
    if (type == typeof(SimpleInfo)) {
      return new SimpleInfo((string)node["id"], (string)node["resource"], (string)node["name"], (string)node["desc"]);
    }
    if (type == typeof(float)) return (float)node;
    if (node == null) return null;
    switch (node.GetValueKind()) {
      case System.Text.Json.JsonValueKind.True: return true;
      case System.Text.Json.JsonValueKind.False: return false;
      case System.Text.Json.JsonValueKind.Number: return (int)node;
      default: return (string)node;
    }
  }
}
