/*
 * Wraps an existing component that holds a star list, a star group and a number field, and shows a
 * star count on it. It uses the same rules as RidingBookSubView's star refresh: nothing for zero
 * or less, a number for more than five, and otherwise that many list items.
 */
using FairyGUI;

public class RidingComStars : GComponent
{
    private GComponent _component;
    private GList _listStars;
    private GGroup _groupStar;
    private GTextField _textStarNum;

    /// <summary>
    /// The passed component is the one queried and drawn to, not this instance's own children.
    /// </summary>
    public RidingComStars(GComponent component)
    {
        this._component = component;
        _listStars = _component.GetChild("listStars") as GList;
        _groupStar = _component.GetChild("groupStar") as GGroup;
        _textStarNum = _component.GetChild("textStarNum") as GTextField;

        _listStars.itemRenderer = OnListStarRenderer;
    }

    private void OnListStarRenderer(int index,GObject item)
    {
        
    }

    public void Refresh(int star)
    {
        if (star <= 0)
        {
            _listStars.visible = false;
            _groupStar.visible = false;
            return;
        }
        if (star > 5)
        {
            _listStars.visible = false;
            _groupStar.visible = true;
            _textStarNum.text = star.ToString();
            return;
        }

        _listStars.visible = true;
        _groupStar.visible = false;
        _listStars.numItems = star;
    }
}
