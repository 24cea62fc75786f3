/*
 * Checks the novel scenes: text typing out letter by letter, taps that complete and then advance a
 * line, wait lines that ignore taps, the backlog, image layers, the ending fade into the next
 * scene, and commands at the head of a line. NextLine and PlayToTheEnd drive the scenario by
 * reading IsComplete and m_waitFlg, so each tap does what the current state allows. Times in
 * commands are tested under a comma-decimal culture, which the test restores afterwards.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NovelTests : TestBase
{
    static string Backlog => GameObject.Find("BacklogText").GetComponent<Text>().text;
    static Text NovelText => GameObject.Find("TextBox").transform.Find("Text").GetComponent<Text>();
    static ScenarioManager Scenario => ScenarioManager.Instance;
    static TextControllManager Typer => TextControllManager.Instance;

    /// <summary>Completes the line on screen if it is typing, then taps on to the next one.</summary>
    void NextLine()
    {
        // A line still typing needs two taps, one to complete it and one to advance; a complete
        // line needs one.
        if (!Typer.IsComplete) Play("tap");
        Play("tap");
    }

    /// <summary>Taps (and waits out wait lines) until the closing fade begins.</summary>
    void PlayToTheEnd()
    {
        // Bounded at 40 steps, so a scenario that never fades fails the assertion instead of
        // looping; while a wait line runs, taps are ignored, so time is advanced by 0.5 seconds
        // instead.
        for (int i = 0; i < 40 && !Shown("FadeOverlay"); i++) {
            if (Scenario.m_waitFlg) Host.Wait(0.5f); else Play("tap");
        }
        Assert.True(Shown("FadeOverlay"));
    }

    [Fact]
    public void TextTypesOutATapCompletesItAndTheNextTapAdvances()
    {
        NewGame("NovelTest");
        Play("wait 3; tap");
        const string line = "ぼくらは町はずれの公園にやってきた。";
        string early = NovelText.text;
        Play("wait 0.5");
        Assert.False(Typer.IsComplete);
        // Typing grows a prefix: the early text starts the later text, which is still shorter than
        // the full line and starts it.
        Assert.StartsWith(early, NovelText.text);
        Assert.True(early.Length < NovelText.text.Length && NovelText.text.Length < line.Length);
        Assert.StartsWith(NovelText.text, line);

        Play("tap");
        Assert.True(Typer.IsComplete);
        Assert.Equal(line, NovelText.text);

        Play("tap");
        // Tapping a complete line advances to the next one, here line index 3.
        Assert.Equal(3, Scenario.m_currentLine);
        Assert.StartsWith(NovelText.text, "頭にキノコの生えた友だち、キノが先に駆けだしていく。");
    }

    [Fact]
    public void AWaitLineIgnoresTapsForItsTimeThenShowsItsText()
    {
        NewGame("NovelTest");
        Play("wait 3");
        for (int i = 0; i < 3; i++) NextLine();
        Play("tap; wait 1");   // completes 「はやく来いよー」
        Play("tap");           // the wait line
        Assert.True(Scenario.m_waitFlg);
        Play("tap; tap");
        Assert.Equal(5, Scenario.m_currentLine);
        Assert.Equal("「はやく来いよー」", NovelText.text);
        Assert.DoesNotContain("「はやく来いよー」", Backlog);   // the wait line's text has not replaced it yet

        Play("wait 1.5");
        // After 1.5 seconds the wait is over: the previous line has gone into the backlog and the
        // wait line's text has started.
        Assert.False(Scenario.m_waitFlg);
        Assert.Contains("「はやく来いよー」", Backlog);
        Assert.StartsWith(NovelText.text, "……どこかで、猫の鳴き声がした。");
        Assert.NotEqual("", NovelText.text);
    }

    [Fact]
    public void ScenarioTimesReadTheSameUnderACommaDecimalCulture()
    {
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // de-DE uses a comma for decimals and a dot for grouping, so reading "0.5" by the current
        // culture would give 5; the assertions need half a second, which shows the times are read
        // culture-independently.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try {
            NewGame("NovelTest");
            Play("wait 3");
            CommandController.Instance.CommandProcess("[wait time=0.5]");
            Play("wait 0.6");
            Assert.False(Scenario.m_waitFlg);
            // A jump with time 0.5 must have loaded the title within the 0.6 seconds waited.
            CommandController.Instance.CommandProcess("[jump next=title time=0.5 type=type1 color=black clearUSN=false]");
            Play("wait 0.6");
            Assert.Equal("title", Application.loadedLevelName);
        } finally {
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void AnImgLineShowsItsLayersRawImage()
    {
        NewGame("NovelTest");
        var layer1 = GameObject.Find("Layer1").GetComponent<RawImage>();
        Assert.True(layer1.enabled);
        Assert.Equal("bg_park", layer1.texture.name);
        // Layer2 has no image on this line, so its RawImage stays disabled.
        Assert.False(GameObject.Find("Layer2").GetComponent<RawImage>().enabled);
    }

    [Fact]
    public void ADownwardFlickShowsTheBacklogOfLinesReadAndReturnHidesIt()
    {
        NewGame("NovelTest");
        Play("wait 3");
        NextLine();
        // An upward flick does not open the backlog; only a downward one does.
        Play("flick up");
        Assert.False(BackLogManager.Instance.backlogMode);

        Play("flick down");
        Assert.True(BackLogManager.Instance.backlogMode);
        Assert.Contains("よく晴れた日曜日の午後。", Backlog);
        Assert.DoesNotContain("ぼくらは", Backlog);   // the line on screen is not in it yet
        Assert.True(Shown("BacklogReturnButton"));

        Play("click BacklogReturnButton");
        Assert.False(BackLogManager.Instance.backlogMode);
        Assert.False(Shown("BacklogReturnButton"));
        Assert.True(NovelText.gameObject.activeSelf);
    }

    [Fact]
    public void TheLastLineFadesIntoFirstGame()
    {
        NewGame("NovelTest");
        PlayToTheEnd();
        // The fade runs first: the scene is still NovelTest until the 2.1 seconds waited below.
        Assert.Equal("NovelTest", Application.loadedLevelName);
        Play("wait 2.1");
        Assert.Equal("FirstGame", Application.loadedLevelName);
    }

    [Fact]
    public void Novel2SetsEP_SECONDAndOpensSecondGame()
    {
        NewGame("Novel2");
        Assert.False(FlagManager.Instance.GetBigFlag("EP_SECOND"));
        PlayToTheEnd();
        Assert.True(FlagManager.Instance.GetBigFlag("EP_SECOND"));
        Play("wait 2.1");
        Assert.Equal("SecondGame", Application.loadedLevelName);
        // Load succeeding with the flag still set shows the flag was saved before SecondGame
        // opened.
        Assert.True(SaveLoadManager.Instance.Load());
        Assert.True(FlagManager.Instance.GetBigFlag("EP_SECOND"));   // saved on the way
    }

    [Fact]
    public void ALinesCommandsRunInOrderBeforeItsTextAndOnlyAtItsStart()
    {
        NewGame("NovelTest");
        Play("wait 3");
        int played = AudioSource.Played.Count;
        // Leading spaces, then two commands, then text: both sounds play in order before the text,
        // which shows trimmed as 次の行.
        CommandController.Instance.CommandProcess(" [sound name=footstep2] [bgm name=tunnel]  次の行 ");
        // Completing the typing lets the whole text be compared at once.
        Typer.ForceCompleteDisplayText();
        Assert.Equal(new[] { "footstep2", "tunnel" }, AudioSource.Played.Skip(played));
        Assert.Equal("次の行", NovelText.text);

        CommandController.Instance.CommandProcess("行[sound name=act1]");
        Typer.ForceCompleteDisplayText();
        // A command after text is not run: no sound is added, and it stays in the shown text.
        Assert.Equal(played + 2, AudioSource.Played.Count);
        Assert.Equal("行[sound name=act1]", NovelText.text);
    }
}
