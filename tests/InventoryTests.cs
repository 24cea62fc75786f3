/*
 * Checks items, members and the zoom viewer in FirstGame and SecondGame: taking an item into the
 * next free slot, selecting and using items on click points, the five-item limit, removal that
 * shifts later slots forward, members joining and leaving, and paging in the zoom view. Slot
 * contents are read in three ways: the Items or Members summary string (such as "1:tabaco1
 * 2:kakuzai1"), FlagManager's slot values, and icon positions compared with slot positions through
 * Pos.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Items, members and the zoom view.</summary>
public class InventoryTests : TestBase
{
    /// <summary>
    /// Compares anchored positions, so an icon placed in a slot equals the slot's own value; it
    /// casts the transform to RectTransform.
    /// </summary>
    static Vector2 Pos(string name) => ((RectTransform)GameObject.Find(name).transform).anchoredPosition;
    /// <summary>
    /// Pages in the zoom view are 640 apart: x 0 is page 1 and x -640 is page 2.
    /// </summary>
    static float PageX => ((RectTransform)ViewerManager.Instance.kakudaiContent.transform).anchoredPosition.x;

    [Fact]
    public void GettingAnItemPutsItsIconInTheNextSlotAndPlaysGetitem()
    {
        NewGame("FirstGame");
        Play(Intro + "; click click2; click click2");
        Assert.Equal("1:tabaco1", Items);
        Assert.Equal("tabaco1", FlagManager.Instance.GetSlotValue("ItemSlot1"));
        Assert.True(Flag("GET_TABACCO"));
        Assert.Equal("タバコを拾った", Message);
        Assert.Contains("getitem", AudioSource.Played);
        Assert.False(Shown("click2"));

        Play("click ToggleButton; click ReturnArrow; click click1; click click2");
        Assert.Equal("1:tabaco1 2:kakuzai1", Items);
        // The second item's icon sits at ItemSlot2's anchored position.
        Assert.Equal(Pos("ItemSlot2"), Pos("kakuzai1"));
    }

    [Fact]
    public void SelectingAnItemShowsItsDescriptionAndAgainUnselects()
    {
        NewGame("FirstGame");
        Play(Intro + "; click click2; click click2; click ToggleButton; click ToggleButton; click tabaco1");
        Assert.Equal("火のついていないタバコ", Message);
        Assert.Equal("tabaco1", ItemManager.Instance.selectedInfo.id);
        Assert.True(GameObject.Find("ItemSlot1").transform.Find("Waku").gameObject.activeSelf);
        Play("click tabaco1");
        Assert.False(ItemManager.Instance.selected);
        Assert.False(GameObject.Find("ItemSlot1").transform.Find("Waku").gameObject.activeSelf);
    }

    [Fact]
    public void UsingTheRightItemOnAPointConsumesItAndRunsItsUseFunction()
    {
        NewGame("FirstGame");
        Play(Intro + "; " + ToScene3WithItems + "; click kakuzai1; click click1");
        Assert.Equal("1:tabaco1", Items);
        // Using kakuzai1 also clears ItemSlot2's value and the selection.
        Assert.Null(FlagManager.Instance.GetSlotValue("ItemSlot2"));
        Assert.False(ItemManager.Instance.selected);
        Assert.True(Flag("USE_KAKUZAI"));
        Assert.Equal("角材でキノコをなぐりつけた", Message);   // messageUse
        Assert.Equal("punch1", AudioSource.Played.Last());
        Assert.True(Shown("click3"));                       // ClickFunc1
        Assert.False(Shown("click1"));
    }

    [Theory]
    [InlineData("kakuzai1", "角材でしげみをたたいた。びくともしない")]   // its asobi reply
    [InlineData("tabaco1", "ここで使うものではないようだ")]              // no reply: the refusal
    public void AWrongItemGetsTheAsobiReplyOrTheRefusalAndStays(string item, string text)
    {
        NewGame("FirstGame");
        // Swapping the left arrow for click2 leaves the player in Local2 with both items, so
        // click1 below is Local2's point, where neither item is the right one.
        Play(Intro + "; " + ToScene3WithItems.Replace("click LeftArrow", "click click2") + "; click " + item + "; click click1");
        Assert.Equal("Park/Scene1/Local2", At);
        Assert.Equal(text, Message);
        Assert.Equal("1:tabaco1 2:kakuzai1", Items);
        // Neither wrong item sets USE_BIN2, and both items stay in their slots.
        Assert.False(Flag("USE_BIN2"));
    }

    [Fact]
    public void ASixthItemIsRefused()
    {
        NewGame("FirstGame");
        Play(Intro);
        // Five items are added without messages, which fills every slot the test expects.
        foreach (var id in new[] { "bin1", "bin2", "bin3", "kakuzai1", "nipper1" })
            ItemManager.Instance.SetItemByIdWithNoMessage(id);
        // Only sounds added by the later clicks are checked, so getitem must not appear among
        // them.
        int played = AudioSource.Played.Count;
        Play("click click2; click click2");
        Assert.Contains("これ以上は持てない", ChatLog());
        Assert.Equal("1:bin1 2:bin2 3:bin3 4:kakuzai1 5:nipper1", Items);
        Assert.DoesNotContain("タバコを拾った", ChatLog());
        Assert.DoesNotContain("getitem", AudioSource.Played.Skip(played));
        Assert.True(Shown("click2"));   // the tabaco stays to be taken later
        Assert.False(Flag("GET_TABACCO"));
    }

    [Fact]
    public void RemovingAnItemShiftsTheLaterOnesAndTheirSlotValuesForward()
    {
        NewGame("FirstGame");
        Play(Intro);
        foreach (var id in new[] { "tabaco1", "kakuzai1", "nipper1" })
            ItemManager.Instance.SetItemByIdWithNoMessage(id);
        // kakuzai1, in slot 2 of three, is used on Scene3's click1; the test then waits half a
        // second before comparing positions.
        Play("click ToggleButton; click LeftArrow; click kakuzai1; click click1; wait 0.5");
        // Worked case: tabaco1, kakuzai1, nipper1 become tabaco1, nipper1, with nipper1's slot
        // value and icon moved to slot 2 and slot 3 emptied.
        Assert.Equal("1:tabaco1 2:nipper1", Items);
        Assert.Equal("nipper1", FlagManager.Instance.GetSlotValue("ItemSlot2"));
        Assert.Null(FlagManager.Instance.GetSlotValue("ItemSlot3"));
        Assert.Equal(Pos("ItemSlot2"), Pos("nipper1"));
    }

    [Fact]
    public void AJoiningMemberGetsAFaceIconAndItsFlag()
    {
        NewGame("FirstGame");
        Play(Intro);
        ItemManager.Instance.SetItemByIdWithNoMessage("nipper2");
        Play(NekoJoins);
        Assert.Equal("1:test1 2:neko1", Members);
        Assert.Equal("neko1", FlagManager.Instance.GetSlotValue("MemberSlot2"));
        Assert.True(Flag("NEKO_JOIN"));
        Assert.Contains("ノラが同行者に加わった", ChatLog());
        // A joining member also brings the member panel to the front.
        Assert.Equal("memberpanel", Data.togglePanelName);
    }

    [Fact]
    public void TheRemoveMemberCommandRemovesItAndShiftsTheRestForward()
    {
        NewGame("SecondGame");
        // SecondGame starts with both members already in their slots.
        Assert.Equal("1:test1 2:neko1", Members);
        // The fields are split by colons: the command, the member id, and the line that ends up
        // last in the chat log.
        ChatManager.Instance.ExecuteChatString("removeMember:test1:キノがはなれた");
        Play("wait 0.6");
        Assert.Equal("1:neko1", Members);
        Assert.Equal("neko1", FlagManager.Instance.GetSlotValue("MemberSlot1"));
        Assert.Null(FlagManager.Instance.GetSlotValue("MemberSlot2"));
        Assert.Equal(Pos("MemberSlot1"), Pos("neko1"));
        Assert.Equal("キノがはなれた", ChatLog().Last());
    }

    [Fact]
    public void TheZoomViewOpensOnLongPressPagesByFlickAndPanAndCloses()
    {
        NewGame("FirstGame");
        // The opening chat is played first, since a new game starts with the screen locked by the
        // chat tutorial.
        Play("chat; longpress test1");
        var viewer = ViewerManager.Instance;
        Assert.True(viewer.show);
        Assert.Equal("test1", viewer.usingID);
        Assert.Equal("test1", Data.kakudaiInfo.id);
        Assert.NotNull(viewer.kakudaiContent.transform.Find("Test1"));
        Assert.True(Shown("KakudaiBackGround"));

        Play("flick left; wait 0.1");
        Assert.Equal(-640f, PageX);
        Play("flick right; wait 0.1");
        Assert.Equal(0f, PageX);
        // The release is expected to snap to the nearer page, with the halfway point at -320: a
        // pan of -400 from page 1 ends past -320, so the view goes to page 2.
        Play("pan -400; wait 0.1");
        Assert.Equal(-640f, PageX);
        Play("pan 300; wait 0.1");     // released at -340: back to page 2
        Assert.Equal(-640f, PageX);
        Play("pan 400; wait 0.1");     // released at -240: page 1
        Assert.Equal(0f, PageX);

        // A second long press on the same member closes the view and clears kakudaiInfo.
        Play("longpress test1");
        Assert.False(viewer.show);
        Assert.Null(Data.kakudaiInfo);
        Assert.False(Shown("KakudaiBackGround"));
        Play("longpress test1; click ViewCloseButton");
        Assert.False(viewer.show);
        // Closing with the button also resets usingID to an empty string.
        Assert.Equal("", viewer.usingID);
    }

    [Fact]
    public void TheZoomViewIsRefusedWhileAChatLocksTheArea()
    {
        NewGame("FirstGame");
        Play(Intro + "; click RightArrow; click click3");   // Scene2's notice board starts chat4
        Play("longpress test1");
        Assert.False(ViewerManager.Instance.show);
        // The refusal is reported as the last chat log line.
        Assert.Equal("いま、それはできません", ChatLog().Last());
    }
}
