using UnityEngine;
using Xunit;

/// <summary>SecondGame: the Internal puzzle's last-four rule and the Crash two-choice panel.</summary>
public class SecondGameTests : TestBase
{
    // Tunnel: opening chat, kinoko1 from the Test1 view, used on click2, its chat, then into Internal.
    const string ToInternal =
        "chat; longpress test1; click click1; click ViewCloseButton; click kinoko1; click click2; chat; click click1";
    // Internal: the scribble chat, the answer, the skull chat, the farewell remark, its chat and the exit.
    const string ToCrash =
        "click click6; chat; click click1; click click2; click click2; click click5; wait 1; chat; " +
        "longpress ChatWindow; type さよなら; click SendButton; chat; click area1; click YesButton";
    // Crash: its chat, the sign in Local1, back to the girl and her chat, which opens the panel.
    const string ToChoice = "chat; click click1; click click1; click ReturnArrow; click click2; chat";

    [Theory]
    [InlineData("click1 click2 click2 click5", true)]
    [InlineData("click3 click1 click2 click2 click5", true)]   // the oldest answer drops out
    [InlineData("click2 click1 click2 click5", false)]
    public void TheSkullAppearsWhenTheLastFourAnswersAreDogPotetoPotetoDark(string clicks, bool skull)
    {
        NewGame("SecondGame");
        Play(ToInternal + "; click click6; chat");
        Assert.Equal("Internal/Scene1/Main", At);
        foreach (var click in clicks.Split(' ')) Play("click " + click);
        Play("wait 1");
        Assert.Equal(skull, Flag("DOKURO_APPROACH"));
        Assert.Equal(!skull, Shown("click1"));
    }

    [Theory]
    [InlineData("Button1", "selectChat1", "Novel_end1", 1f)]   // 力を貸す, white fade
    [InlineData("Button2", "selectChat2", "Novel_end2", 0f)]   // 傍観する, black fade
    public void EachChoiceStartsItsChatAndFadesIntoItsEnding(string button, string chat, string ending, float white)
    {
        NewGame("SecondGame");
        Play(ToInternal + "; " + ToCrash + "; " + ToChoice);
        Assert.Equal("力を貸す", GameObject.Find("Button1").GetComponentInChildren<UnityEngine.UI.Text>().text);
        Assert.True(Shown("Button2"));
        Assert.True(PlaceManager.Instance.areaLockFlg);

        Play("click " + button);
        Assert.False(Shown("select2taku"));
        Assert.Equal("Crash_Scene1_LocalMain_" + chat, ChatManager.Instance.chatState.key);
        Play("chat; wait 1");
        var fade = TransitionManager.Instance.fadeImage;
        Assert.True(fade.gameObject.activeSelf);
        Assert.Equal(white, fade.color.g);
        Play("wait 2.1");
        Assert.Equal(ending, Application.loadedLevelName);
    }
}
