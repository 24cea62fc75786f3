/*
 * Checks the rules the game's jobs build on: how flag keys and colours are derived, how the
 * bounded queue evicts, and how chat command strings are written, coloured, sounded and replayed.
 * It also checks how save data survives a round trip, a damaged file and a fresh play reset. Most
 * tests start a game through TestBase, drive the real singletons and read results from the chat
 * content's children, the played sounds and SaveLoadManager's data.
 */
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the jobs rest on: keys, colours, the bounded queue, chat commands, the save file.</summary>
public class RuleTests : TestBase
{
    [Fact]
    public void FlagKeysDropTheNamespacesFirstSegmentOrTheClassNameWithoutOne()
    {
        // System.Text loses its first segment, giving Text, then the class name, then the suffix,
        // joined by underscores.
        Assert.Equal("Text_StringBuilder_box_Click", Utils.CreateFlagKey(new System.Text.StringBuilder(), "box_Click"));
        // Here FirstGame, cut at the first underscore, is dropped, leaving Park_Scene1 before the
        // class name.
        Assert.Equal("Park_Scene1_Local1_chat2", Utils.CreateFlagKey(new FirstGame_Park_Scene1.Local1(), "chat2"));
        // Utils has no namespace, so the suffix stands alone.
        Assert.Equal("box_Click", Utils.CreateFlagKey(new Utils(), "box_Click"));
    }

    [Fact]
    public void ColoursComeFromSixHexDigitsWithFullAlpha()
    {
        // FF maps to 1, 80 to 128/255 and 00 to 0, with alpha 1.
        Assert.Equal(new Color(1f, 128 / 255f, 0f, 1f), Utils.CreateColorByString("FF8000"));
        // Lower-case digits work too; the three-argument Color has alpha 1.
        Assert.Equal(new Color(210 / 255f, 210 / 255f, 210 / 255f), Utils.CreateColorByString("d2d2d2"));
    }

    [Fact]
    public void TheBoundedQueueEvictsAndReturnsTheOldestAndKeepsOrder()
    {
        var q = new FixedSizeQueue<string>(3);
        Assert.Null(q.Enqueue("a"));
        q.Enqueue("b");
        q.Enqueue("c");
        Assert.Equal(new[] { "a", "b", "c" }, q.GetArray());
        // Full at three, the queue pushes out a, the oldest, and returns it instead of null.
        Assert.Equal("a", q.Enqueue("d"));
        Assert.Equal(new[] { "b", "c", "d" }, q.GetArray());
    }

    [Fact]
    public void SayGroupsARepeatedSpeakerWithoutTheNamePrefix()
    {
        NewGame("FirstGame");
        var chat = ChatManager.Instance;
        chat.ExecuteChatString("say:test1:a");
        chat.ExecuteChatString("say:test1:b");
        // A sys line breaks the run, so test1's next line shows its name again.
        chat.ExecuteChatString("sys:s");
        chat.ExecuteChatString("say:test1:c");
        chat.ExecuteChatString("say:player:d");
        // The first log entry is left out; test1 and player show as キノ and ぼく.
        Assert.Equal(new[] { "[ キノ ] a", "b", "s", "[ キノ ] c", "[ ぼく ] d" }, ChatLog().Skip(1));
        var node = chat.content.transform.GetChild(1);
        Assert.Equal(Utils.CreateColorByString("f0b060"), node.GetComponentInChildren<Text>().color);
    }

    [Theory]
    [InlineData("sys:system line", "system line", "yellow")]
    [InlineData("key:key line", "key line", "green")]
    [InlineData("ただの行", "ただの行", "d2d2d2")]
    [InlineData("sound:getitem", null, null)]
    [InlineData("soundWrite:getitem:write line", "write line", "d2d2d2")]
    public void ChatCommandsWriteInTheirColourOrPlayTheirSound(string command, string text, string colour)
    {
        NewGame("FirstGame");
        // Counted first so the checks see only what the command adds.
        int lines = ChatLog().Count, played = AudioSource.Played.Count;
        ChatManager.Instance.ExecuteChatString(command);
        if (text == null) {
            Assert.Equal(lines, ChatLog().Count);
            Assert.Equal("getitem", AudioSource.Played.Skip(played).Single());
            return;
        }
        Assert.Equal(text, ChatLog().Last());
        // sys is Unity's yellow, key is green, and plain and soundWrite lines are d2d2d2.
        var expected = colour == "yellow" ? Color.yellow : colour == "green" ? Color.green : Utils.CreateColorByString(colour);
        var t = ChatManager.Instance.content.transform;
        Assert.Equal(expected, t.GetChild(t.childCount - 1).GetComponentInChildren<Text>().color);
        Assert.Equal(command, ChatManager.Instance.chatQueue.GetArray().Last());   // kept for the save
        // Replaying the stored command must write the same last line.
        ChatManager.Instance.RebuildKaiwa(new[] { command });
        Assert.Equal(text, ChatLog().Last());
    }

    [Fact]
    public void TheSaveFileRoundTripKeepsValueTypesTheChatStateAndTheZoomInfo()
    {
        NewGame("FirstGame");   // chat1 is playing: its state has its key and counter 1
        var flags = FlagManager.Instance;
        flags.SetSmallFlag("S", true);
        flags.SetProgRate("P", 2);
        flags.SetSlotValue("ItemSlot1", "bin1");
        Data.kakudaiInfo = new SimpleInfo("test1", "Test1", "キノ", "desc");
        SaveLoadManager.Instance.Save();
        // A fresh SaveData replaces the in-memory one, so the checks below pass only on values
        // read back from the file.
        SaveLoadManager.Instance.data = new AssemblyCSharp.SaveData();

        Assert.True(SaveLoadManager.Instance.Load());
        Assert.Equal(true, Data.smallKeys["S"]);
        Assert.Equal(2, Data.progRate["P"]);
        Assert.Equal("bin1", Data.slot["ItemSlot1"]);
        Assert.Equal("Park_Scene1_LocalMain_chat1", Data.chatState.key);
        Assert.Equal(1, Data.chatState.counter);
        Assert.Equal(("test1", "Test1", "キノ"), (Data.kakudaiInfo.id, Data.kakudaiInfo.resource, Data.kakudaiInfo.name));
        Assert.Equal(("FirstGame", "Park", "Main"), (Data.unitySceneName, Data.placeName, Data.localName));
        Assert.Equal(new[] { "公園に着いた" }, Data.chatStrings);
    }

    [Fact]
    public void ADamagedSaveFailsToLoadAndLeavesTheDataUntouched()
    {
        Host.Start();
        FlagManager.Instance.SetSmallFlag("S", true);
        var data = Data;
        File.WriteAllText(SaveFile, "{\"unitySceneName\":\"Novel2\",\"smallKeys\":[1]}");   // fails after the scene name
        // Load returns false, and the data object, its scene name and flag S stay as they were.
        Assert.False(SaveLoadManager.Instance.Load());
        Assert.Same(data, Data);
        Assert.Equal("", Data.unitySceneName);
        Assert.True(Flag("S"));
    }

    [Fact]
    public void FreshPlayDataKeepsTheBigFlags()
    {
        Host.Start();
        FlagManager.Instance.SetSmallFlag("S", true);
        FlagManager.Instance.SetBigFlag("EP_SECOND", true);
        Data.unitySceneName = "FirstGame";
        // Small flags and the scene name are cleared; the big flag must survive.
        SaveLoadManager.Instance.InitPlayingData();
        Assert.False(Flag("S"));
        Assert.Equal("", Data.unitySceneName);
        Assert.True(FlagManager.Instance.GetBigFlag("EP_SECOND"));
    }
}
