/*
 * Drives the FirstGame scene through the TestBase helpers and checks its adventure rules. Each
 * test starts a game with NewGame, plays a script of semicolon-separated commands (click, wait,
 * chat, longpress, type) with Play, and then asserts on the place path in At, the message, flags,
 * the chat log, which objects are shown and the sounds in AudioSource.Played. A test that checks
 * sounds counts AudioSource.Played before a step and skips that many, so it sees only what the
 * step added. Refused reads Host.Click's result, so a false return means the game did not take the
 * input.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>FirstGame: moving, examining, chats, remarks, dialogs, tutorials, the panel toggle, area locks.</summary>
public class AdventureTests : TestBase
{
    static PlaceManager Places => PlaceManager.Instance;

    /// <summary>
    /// Reads activeSelf of the arrow object held by the MoveArrow, which ignores whether its
    /// parents are active.
    /// </summary>
    static bool ArrowShown(MoveArrow arrow) => arrow.arrow.activeSelf;

    /// <summary>Input refused by the Player (covered, hidden): false, and the refusal is not an error.</summary>
    bool Refused(string name)
    {
        bool ok = Host.Click(name);
        // The buffer is emptied after the click, so whatever the refused input wrote to Errors is
        // not left for later checks.
        Errors.GetStringBuilder().Clear();
        return !ok;
    }

    [Fact]
    public void ClickPointsAndArmedArrowsMoveBetweenLocalsAndScenes()
    {
        NewGame("FirstGame");
        Play(Intro);
        Assert.Equal("Park/Scene1/Main", At);
        Assert.True(ArrowShown(Places.leftArrow) && ArrowShown(Places.rightArrow));
        Assert.False(ArrowShown(Places.returnArrow));

        // Entering a local hides the left and right arrows and leaves only the return arrow, which
        // leads back to the scene's main view.
        Play("click click1");
        Assert.Equal("Park/Scene1/Local1", At);
        Assert.Equal("Local1", Places.Local.name);
        Assert.False(ArrowShown(Places.leftArrow) || ArrowShown(Places.rightArrow));
        Assert.True(ArrowShown(Places.returnArrow));

        // From Scene1's main view the left arrow leads to Scene3, and Scene3's right arrow leads
        // back to Scene1.
        Play("click ReturnArrow; click LeftArrow");
        Assert.Equal("Park/Scene3/Main", At);
        Play("click RightArrow");
        Assert.Equal("Park/Scene1/Main", At);
        // Coming back to Scene1's main view, the place content is expected at x 320.
        Assert.Equal(320f, Places.GetPlaceContentXpos());
    }

    [Fact]
    public void AClickPointShowsItsMessageWhichThenFades()
    {
        NewGame("FirstGame");
        Play(Intro + "; click LeftArrow; click click1");
        Assert.Equal("大きなキノコが生えている", Message);   // Park_Scene3_LocalMain_click1_Click_0
        // After 4.1 seconds the message text is fully transparent, so the fade has ended by then.
        Play("wait 4.1");
        Assert.Equal(0f, MessageManager.Instance.textForPlace.color.a);
    }

    [Fact]
    public void AChatPlaysLineByLineToItsEndThenSetsItsFlagAndRunsItsCallback()
    {
        NewGame("FirstGame");
        // A new game opens with one line in the chat log and the area locked until chat1 has been
        // played.
        Assert.Equal(new[] { "公園に着いた" }, ChatLog());
        Assert.True(Places.areaLockFlg);
        Play("click ChatButton");
        Assert.Equal("[ キノ ] よし、着いたぞ。静かな公園だな", ChatLog().Last());
        Assert.False(Flag("Park_Scene1_LocalMain_chat1"));

        // Playing chat1 out leaves five log lines (the arrival line and four spoken lines), and
        // only then is the flag set, chatState cleared and the lock lifted.
        Play("chat");
        Assert.Equal(5, ChatLog().Count);
        Assert.True(Flag("Park_Scene1_LocalMain_chat1"));
        Assert.Null(Data.chatState);
        Assert.False(Places.areaLockFlg);
        Assert.True(Shown("YubiCursolLongPress"));   // func: the member tutorial
    }

    [Fact]
    public void AHalfPlayedChatResumesOnContinueAtTheSavedLine()
    {
        NewGame("FirstGame");
        // Only the first line of chat1 is on screen when the game is saved.
        Play("click ChatButton; click MenuButton; click MenuSaveButton");
        Host.Start();
        Play("click ContinueButton; wait 2.5");
        Assert.Equal("FirstGame", Application.loadedLevelName);
        // The continued chat picks up at counter 3: clicking the chat button brings the log to the
        // arrival line plus the first three lines of chat1.
        Assert.Equal(3, ChatManager.Instance.chatState.counter);
        Play("click ChatButton");
        Assert.Equal(new[] { "公園に着いた", "[ キノ ] よし、着いたぞ。静かな公園だな",
            "[ ぼく ] キノ、頭のキノコ、また大きくなってない？", "[ キノ ] 気のせいだろ。それより、あちこち調べてみようぜ" }, ChatLog());
        Play("chat");
        Assert.True(Flag("Park_Scene1_LocalMain_chat1"));
    }

    [Fact]
    public void ClickPointStatesAreKeyedByIndexAndTheirFlagAndChatComeOnce()
    {
        NewGame("FirstGame");
        Play(Intro + "; click click1; click click1");
        Assert.Equal("古いベンチがある", Message);   // Park_Scene1_Local1_click1_Click_0
        Assert.True(Flag("Park_Scene1_Local1_click1_Click_0"));

        // GET_TABACCO and USE_KAKUZAI move click1 to its second state, which starts chat1 once.
        Play("click ReturnArrow; " + ToScene3WithItems + "; click kakuzai1; click click1; click RightArrow; click click1");
        // A StateProgCount of 1 puts click1 in its second state, so its message and flag keys end
        // in Click_1 instead of Click_0.
        Assert.Equal(1, FlagManager.Instance.GetProgRate("Park_Scene1_Local1_click1_StateProgCount"));
        Play("click click1");
        Assert.Equal("女の子がベンチに座っている", Message);   // Park_Scene1_Local1_click1_Click_1
        Assert.True(Flag("Park_Scene1_Local1_click1_Click_1"));
        Assert.Equal("ベンチに女の子が座っている", ChatLog().Last());
        Play("chat");
        int lines = ChatLog().Count;

        // The message is hidden first because the repeated click shows the same text, so the
        // assertion below proves it was shown again.
        MessageManager.Instance.HideMessage();
        Play("click click1");
        Assert.Equal("女の子がベンチに座っている", Message);
        // The second click in this state starts no chat: the chat button stays hidden and the log
        // gains no lines.
        Assert.False(Shown("ChatButton"));
        Assert.Equal(lines, ChatLog().Count);
    }

    [Theory]
    [InlineData("change")]
    [InlineData("chat")]
    [InlineData("time")]
    public void AreaLocksStopArrowsAndClickPointsUntilReleased(string kind)
    {
        NewGame("FirstGame");
        Play(Intro + "; click click1");
        switch (kind) {
            // Two locks and one unlock leave the area still locked, so the change lock is expected
            // to count, and the second unlock below is the one that frees it.
            case "change": Places.LockAreaChange(); Places.LockAreaChange(); Places.UnlockAreaChange(); break;
            case "chat": Places.LockAreaByChat(); break;
            case "time": Places.AreaLockTime(1f); break;
        }
        Assert.True(Places.areaLockFlg);
        // While locked, neither the click point nor the return arrow acts: no message, no flag,
        // and the player stays in Local1.
        Play("click click1; click ReturnArrow");
        Assert.Equal("", Message);
        Assert.False(Flag("Park_Scene1_Local1_click1_Click_0"));
        Assert.Equal("Park/Scene1/Local1", At);

        switch (kind) {
            case "change": Places.UnlockAreaChange(); break;
            case "chat": Places.UnlockAreaByChat(); break;
            // A one-second time lock is over after waiting one second.
            case "time": Play("wait 1"); break;
        }
        Assert.False(Places.areaLockFlg);
        Play("click ReturnArrow");
        Assert.Equal("Park/Scene1/Main", At);
    }

    [Fact]
    public void TheChatTutorialLocksTheScreenUntilTheChatButtonIsClicked()
    {
        NewGame("FirstGame");
        Assert.True(Shown("LockPanel") && Shown("YubiCursol"));
        // While the tutorial's lock panel is up, the menu button is refused.
        Assert.True(Refused("MenuButton"));
        Play("click ChatButton");
        Assert.False(Shown("LockPanel") || Shown("YubiCursol"));
        Assert.False(ChatManager.Instance.tutorialMode);
        Assert.True(Flag("TUTORIAL_CHAT"));
    }

    [Fact]
    public void ThePanelToggleTutorialShowsOnTheFirstItemAndTheToggleClosesIt()
    {
        NewGame("FirstGame");
        // Two clicks on click2 take the tabaco, the first item, which brings up the panel toggle
        // tutorial.
        Play(Intro + "; click click2; click click2");
        Assert.True(Shown("LockPanel") && Shown("YubiCursolKirikae"));
        Assert.True(Refused("ReturnArrow"));
        Play("click ToggleButton");
        Assert.False(Shown("LockPanel") || Shown("YubiCursolKirikae"));
        Assert.True(Flag("TUTORIAL_KIRIKAE"));

        Play("click ReturnArrow; click click1; click click2");   // kakuzai1: no second time
        Assert.Equal("1:tabaco1 2:kakuzai1", Items);
        Assert.False(Shown("LockPanel"));
    }

    [Fact]
    public void TheToggleSwitchesTheFrontPanelSavesItAndClearsSelections()
    {
        NewGame("FirstGame");
        // The tutorial's toggle click leaves the member panel in front; the item icon tabaco1 is
        // then hidden.
        Play(Intro + "; click click2; click click2; click ToggleButton");
        Assert.Equal("memberpanel", Data.togglePanelName);
        Assert.False(Shown("tabaco1"));
        Play("click ToggleButton; click tabaco1");
        Assert.Equal("itempanel", Data.togglePanelName);
        Assert.True(ItemManager.Instance.selected);

        // Only the sounds the toggle click adds are compared: exactly one, button1.
        int played = AudioSource.Played.Count;
        Play("click ToggleButton");
        Assert.Equal("memberpanel", Data.togglePanelName);
        Assert.True(Shown("test1"));
        Assert.False(ItemManager.Instance.selected);
        // Bringing the member panel to the front also clears the item selection and hides the
        // frame in ItemSlot1.
        Assert.False(GameObject.Find("ItemSlot1").transform.Find("Waku").gameObject.activeSelf);
        Assert.Equal("button1", AudioSource.Played.Skip(played).Single());
    }

    // ---------------------------------------------------------------- the mushroom and the exit

    /// <summary>Scene3 after the cat joined (nipper2 given), with the mushroom chat played to its end.</summary>
    void ToTheMushroomChatEnd()
    {
        NewGame("FirstGame");
        Play(Intro);
        // nipper2 is added without a message before NekoJoins, as in the member joining test.
        ItemManager.Instance.SetItemByIdWithNoMessage("nipper2");
        Play(NekoJoins + "; click LeftArrow; click LeftArrow; click click4; chat");
        Assert.True(Flag("KINOKO_ODOSHI"));
    }

    [Fact]
    public void ATypedRemarkIsTheLeadersLineAndShrinksTheMushroom()
    {
        ToTheMushroomChatEnd();
        Assert.True(Shown("YubiCursolLongPress2"));   // the remark tutorial
        // The long press opens the remark panel, and the remark tutorial's lock panel is gone by
        // then.
        Play("longpress ChatWindow");
        Assert.True(Shown("HatugenPanel"));
        Assert.False(Shown("LockPanel"));

        int played = AudioSource.Played.Count;
        // Within the second waited after sending, exactly three sounds play, in this order:
        // hatugen, kinoko_small, chaton.
        Play("type おい、ちいさくなれ！; click SendButton; wait 1");
        Assert.False(Shown("HatugenPanel"));
        Assert.Contains("[ ぼく ] おい、ちいさくなれ！", ChatLog());
        Assert.Equal(new[] { "hatugen", "kinoko_small", "chaton" }, AudioSource.Played.Skip(played));
        Assert.True(Flag("KINOKO_ODOSHI_END"));
        Assert.Equal("small", GameObject.Find("kinokoMob").GetComponent<Animator>().LastTrigger);
        Assert.Equal("キノコがしぼんでいった", ChatLog().Last());   // chat2, from the clip's end event
    }

    [Fact]
    public void TheExitDialogLocksAreasWhileOpenNoClosesItYesLeavesForNovel2()
    {
        ToTheMushroomChatEnd();
        Play("longpress ChatWindow; type わっ; click SendButton; wait 1; chat");
        // Opens test1's zoom view, clicks its click1 and plays the chat, closes the view, then
        // clicks area1 in Scene3 to open the exit dialog.
        Play("longpress test1; click click1; chat; click ViewCloseButton; click area1");
        Assert.True(Shown("exitDialog"));
        Assert.Equal("公園を出ますか？", GameObject.Find("exitDialog").GetComponentInChildren<Text>().text);
        Assert.True(Places.areaLockFlg);
        // The right arrow is refused while the dialog is open, so the place stays Scene3's main
        // view.
        Play("click RightArrow");
        Assert.Equal("Park/Scene3/Main", At);

        Play("click NoButton");
        Assert.False(Shown("exitDialog"));
        Assert.False(Places.areaLockFlg);
        Assert.Equal("FirstGame", Application.loadedLevelName);

        // Yes closes the dialog and starts the fade overlay; Novel2 is loaded only after the two
        // seconds waited below.
        Play("click area1; click YesButton");
        Assert.False(Shown("exitDialog"));
        Assert.True(Shown("FadeOverlay"));
        Play("wait 2");
        Assert.Equal("Novel2", Application.loadedLevelName);
    }
}
