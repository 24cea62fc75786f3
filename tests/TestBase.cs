using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh temp folder as Application.persistentDataPath (deleted afterwards), and
/// collects the game's exceptions and the Player's input errors, which Play turns into failures.
/// </summary>
public abstract class TestBase : IDisposable
{
    protected readonly string Dir;
    protected readonly StringWriter Errors = new StringWriter();

    protected TestBase()
    {
        Dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Dir);
        Application.persistentDataPath = Dir;
        Host.Errors = Errors;
        Console.SetError(new ExceptionLog(Errors));
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(Dir, true);
    }

    protected string SaveFile => Path.Combine(Dir, "save.json");

    /// <summary>A new game started directly at a scene.</summary>
    protected void NewGame(string scene)
    {
        Host.Start(scene, true);
        NoErrors();
    }

    /// <summary>Commands separated by ';' as the Player's console takes them; "chat" clicks the chat
    /// button until the chat ends. Every step must reach something on screen and raise no exception.</summary>
    protected void Play(string script)
    {
        foreach (var raw in script.Split(';')) {
            var step = raw.Trim();
            if (step == "") continue;
            int sp = step.IndexOf(' ');
            string cmd = sp < 0 ? step : step.Substring(0, sp), arg = sp < 0 ? "" : step.Substring(sp + 1);
            bool ok = true;
            switch (cmd) {
                case "click": ok = Host.Click(arg); break;
                case "longpress": ok = Host.LongPress(arg); break;
                case "tap": ok = Host.Tap(); break;
                case "flick": ok = Host.Flick(arg); break;
                case "pan": ok = Host.Pan(float.Parse(arg)); break;
                case "type": ok = Host.Type(arg); break;
                case "wait": Host.Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
                case "chat":
                    for (int i = 0; i < 20 && Shown("ChatButton"); i++) ok &= Host.Click("ChatButton");
                    ok &= !Shown("ChatButton");
                    break;
                default: throw new ArgumentException(step);
            }
            Assert.True(ok && Errors.ToString() == "", "step '" + step + "': " + Errors);
        }
    }

    protected void NoErrors() => Assert.True(Errors.ToString() == "", Errors.ToString());

    // FirstGame: the opening chat, then the member tutorial's long press and close.
    protected const string Intro = "chat; longpress test1; click ViewCloseButton";
    // From Scene1 Main after the intro: tabaco1 in Local2 (and the switch tutorial), kakuzai1 in Local1,
    // then Scene3 Main.
    protected const string ToScene3WithItems =
        "click click2; click click2; click ToggleButton; click ReturnArrow; click click1; click click2; click ReturnArrow; click LeftArrow";

    // From Scene1 Main with nipper2 in hand: Scene2, the cage chat, the nipper breaks the cage, the cat's
    // chat and its joining.
    protected const string NekoJoins =
        "click ToggleButton; click RightArrow; click click1; chat; click nipper2; click click1; wait 1; chat";

    protected static SaveData Data => SaveLoadManager.Instance.data;
    protected static bool Flag(string key) => FlagManager.Instance.GetSmallFlag(key);
    protected static bool Shown(string name) => Host.Find(name) != null;
    protected static string Message => MessageManager.Instance.textForPlace.text;
    protected static string At => Data.placeName + "/" + Data.sceneName + "/" + Data.localName;

    protected static List<string> ChatLog()
    {
        var t = ChatManager.Instance.content.transform;
        var lines = new List<string>();
        for (int i = 0; i < t.childCount; i++) lines.Add(t.GetChild(i).GetComponentInChildren<Text>().text);
        return lines;
    }

    /// <summary>"slot:id" of the icons on a panel, in slot order.</summary>
    protected static string Icons<T>(string panel) where T : Component
    {
        var t = GameObject.Find(panel).transform;
        var icons = new List<(int, string)>();
        for (int i = 0; i < t.childCount; i++) {
            var c = t.GetChild(i).GetComponent<T>();
            if (c is ItemIcon ii) icons.Add((ii.slotNumber, ii.info.id));
            if (c is FaceIcon fi) icons.Add((fi.slotNumber, fi.info.id));
        }
        return string.Join(" ", icons.OrderBy(x => x.Item1).Select(x => x.Item1 + ":" + x.Item2));
    }

    protected static string Items => Icons<ItemIcon>("ItemPanel");
    protected static string Members => Icons<FaceIcon>("MemberPanel");

    /// <summary>Keeps the exceptions the engine logs (Debug.LogException) and drops the rest of the log.</summary>
    sealed class ExceptionLog : TextWriter
    {
        readonly TextWriter into;
        public ExceptionLog(TextWriter into) { this.into = into; }
        public override Encoding Encoding => Encoding.UTF8;
        public override void Write(char value) { }
        public override void WriteLine(string value)
        {
            if (value != null && value.StartsWith("Exception:")) into.WriteLine(value.Split('\n')[0]);
        }
    }
}
