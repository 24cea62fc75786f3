/*
 * Checks the in-game menu: the debug toggle, saving to SaveFile, closing, and the title button,
 * which reaches the title after a two-second wait. The second test saves partway through the
 * episode, starts again with Host.Start and continues from the title. It then checks that flags,
 * slots, members, chat log, place, zoom view and front panel come back as they were saved.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The in-game menu, and a game saved from it and continued from the title.</summary>
public class MenuTests : TestBase
{
    [Fact]
    public void TheMenuTogglesDebugSavesReturnsAndGoesBackToTheTitle()
    {
        NewGame("FirstGame");
        Play("click ChatButton; click MenuButton");
        Assert.True(Shown("MenuPanel"));

        Play("click DebugToggle");
        Assert.True(GameManager.Instance.DEBUG_MODE);
        // With debug mode on, every click point on the current local has Image alpha 0.3; with it
        // off, alpha 0.
        Assert.All(PlaceManager.Instance.Local.ClickPoints, c => Assert.Equal(0.3f, c.GetComponent<Image>().color.a));
        Play("click DebugToggle");
        Assert.False(GameManager.Instance.DEBUG_MODE);
        Assert.All(PlaceManager.Instance.Local.ClickPoints, c => Assert.Equal(0f, c.GetComponent<Image>().color.a));

        // The file is deleted first, so the content check can only pass on what this save writes.
        File.Delete(SaveFile);
        Play("click MenuSaveButton");
        Assert.Contains("\"unitySceneName\":\"FirstGame\"", File.ReadAllText(SaveFile));

        Play("click MenuCloseButton");
        Assert.False(Shown("MenuPanel"));
        Play("click MenuButton; click MenuTitleButton");
        // The scene does not change at once: it stays FirstGame until the two-second wait below.
        Assert.Equal("FirstGame", Application.loadedLevelName);
        Play("wait 2");
        Assert.Equal("title", Application.loadedLevelName);
        Assert.True(Shown("ContinueButton"));
    }

    [Fact]
    public void AGameSavedMidEpisodeContinuesWithItsStatePlaceAndZoomView()
    {
        NewGame("FirstGame");
        // The route uses kakuzai1, takes nipper1 with click2 and opens nipper1's zoom view, all
        // before saving.
        Play(Intro + "; " + ToScene3WithItems + "; click kakuzai1; click click1; click click2; longpress nipper1");
        Play("click MenuButton; click MenuSaveButton; click MenuCloseButton");
        var log = ChatLog();

        Host.Start();
        Play("click ContinueButton; wait 2.5");
        Assert.Equal("FirstGame", Application.loadedLevelName);
        // CONTINUE_MODE is off again once the continued game has loaded.
        Assert.False(GameManager.Instance.CONTINUE_MODE);
        Assert.True(Flag("USE_KAKUZAI") && Flag("GET_TABACCO") && Flag("TUTORIAL_KIRIKAE"));
        Assert.Equal("1:tabaco1 2:nipper1", Items);
        Assert.Equal("nipper1", FlagManager.Instance.GetSlotValue("ItemSlot2"));
        Assert.Equal("1:test1", Members);
        // The whole chat log must come back unchanged, so it is kept before Host.Start.
        Assert.Equal(log, ChatLog());
        Assert.Equal("Park/Scene3/Main", At);
        Assert.Equal("LocalMain", PlaceManager.Instance.Local.GetType().Name);
        Assert.Equal("nipper1", ViewerManager.Instance.usingID);
        Assert.True(Shown("KakudaiBackGround"));
        Assert.True(Shown("tabaco1"));   // the item panel in front, as saved
        Assert.False(Shown("click2"));   // nipper1 was taken

        Play("click ViewCloseButton; click RightArrow");   // later moves go where the player asks
        Assert.Equal("Park/Scene1/Main", At);
    }
}
