/*
 * Drives the title screen through Host.Start with no scene. A first run writes the save file, and
 * the continue button depends on a saved scene name. A damaged file raises the load error dialog,
 * and the episode select shows the second episode from a saved big flag.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class TitleTests : TestBase
{
    [Fact]
    public void FirstRunCreatesTheSaveFileAndOffersNoContinue()
    {
        Host.Start();
        Assert.True(File.Exists(SaveFile));
        Assert.True(Shown("NewGameButton"));
        Assert.False(Shown("ContinueButton"));
    }

    [Theory]
    [InlineData("Novel2", true)]
    [InlineData("", false)]
    public void ContinueIsOfferedOnlyForASavedSceneAndReopensIt(string scene, bool offered)
    {
        Host.Start();
        Data.unitySceneName = scene;
        SaveLoadManager.Instance.Save();

        // Starting again makes the title read the file just saved.
        Host.Start();
        Assert.Equal(offered, Shown("ContinueButton"));
        if (!offered) return;
        // The wait lets the scene change finish before the level name is read.
        Play("click ContinueButton; wait 2.1");
        Assert.Equal("Novel2", Application.loadedLevelName);
        Assert.True(GameManager.Instance.CONTINUE_MODE);
    }

    [Fact]
    public void DamagedSaveShowsTheLoadErrorDialogAndHidesTheButtons()
    {
        // Text that is not JSON makes loading fail on the next start.
        File.WriteAllText(SaveFile, "{ not json");
        Host.Start();
        Assert.True(Shown("LoadErrDialog"));
        Assert.False(Shown("NewGameButton"));
        Assert.False(Shown("ContinueButton"));

        Play("click LoadErrOkButton");
        Assert.False(Shown("LoadErrDialog"));
        Assert.True(Shown("NewGameButton"));
        Assert.True(SaveLoadManager.Instance.Load());   // first-run data written over the damaged file
    }

    [Fact]
    public void ADamagedSaveStartsADirectlyStartedSceneAsANewGame()
    {
        File.WriteAllText(SaveFile, "{ not json");
        // Started straight at FirstGame with the unreadable file, the game must run as a new one.
        Host.Start("FirstGame");
        Play(Intro);
        Assert.True(Shown("click1") && Shown("click2"));   // the authored visibility, not the empty data's
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void EpisodeSelectShowsTheSecondEpisodeOnlyWithEP_SECOND(bool second)
    {
        Host.Start();
        FlagManager.Instance.SetBigFlag("EP_SECOND", second);
        SaveLoadManager.Instance.Save();

        Host.Start();
        Play("click SelectButton");
        Assert.True(Shown("FirstButton"));
        Assert.Equal(second, Shown("SecondButton"));
    }
}
