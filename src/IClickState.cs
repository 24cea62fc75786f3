/// <summary>
/// One state of a ClickPoint: what a click, or an item used on the point, does.
/// </summary>
public interface IClickState {
    void OnClick();
    bool OnItemUse(SimpleInfo info);
    void ModKey(int num);
}
