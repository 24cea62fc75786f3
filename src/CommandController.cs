using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs scenario lines. A line is zero or more commands "[tag key=value ...]" followed by its text.
/// </summary>
public class CommandController : SingletonMonoBehaviour<CommandController> {

  Dictionary<string, ICommand> commands = new Dictionary<string, ICommand>();

  // text of the line being run
  string text;

  void Awake() {
    if (this != SingletonMonoBehaviour<CommandController>.Instance) {
      Destroy(this);
      return;
    }
    ICommand[] all = {
      new CommandText(), new CommandUpdateImage(), new CommandBgm(), new CommandSound(),
      new CommandWait(), new CommandFlag(), new CommandJumpScene()
    };
    foreach (ICommand command in all) {
      commands.Add(command.Tag, command);
    }
  }

  /// <summary>
  /// Runs the line's commands in order, then its text, unless a wait began: ScenarioManager shows
  /// the text when the wait ends.
  /// </summary>
  public void CommandProcess(string line) {
    foreach (var command in Parse(line, out text)) {
      commands[command.Key].Command(command.Value);
    }
    if (!SingletonMonoBehaviour<ScenarioManager>.Instance.m_waitFlg) {
      TextProcess();
    }
  }

  public void PreCommandProcess(string line) {
    string lineText;
    foreach (var command in Parse(line, out lineText)) {
      IPreCommand pre = commands[command.Key] as IPreCommand;
      if (pre != null) {
        pre.PreCommand(command.Value);
      }
    }
  }

  public void TextProcess() {
    if (string.IsNullOrEmpty(text)) return;
    commands["text"].Command(new Dictionary<string, string> { { "text", text } });
  }

  static List<KeyValuePair<string, Dictionary<string, string>>> Parse(string line, out string lineText) {
    var list = new List<KeyValuePair<string, Dictionary<string, string>>>();
    lineText = line.Trim();
    while (lineText.StartsWith("[")) {
      int end = lineText.IndexOf(']');
      string[] words = lineText.Substring(1, end - 1).Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
      var values = new Dictionary<string, string>();
      for (int i = 1; i < words.Length; i++) {
        int eq = words[i].IndexOf('=');
        values[words[i].Substring(0, eq)] = words[i].Substring(eq + 1);
      }
      list.Add(new KeyValuePair<string, Dictionary<string, string>>(words[0], values));
      lineText = lineText.Substring(end + 1).Trim();
    }
    return list;
  }
}
