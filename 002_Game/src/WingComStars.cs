/*
 * Wraps a star-display component and caches its star list, overflow group and number text once in
 * the constructor. Refresh hides both for zero or fewer stars, shows 1 to 5 list items, and above
 * five shows the count as text.
 */
using FairyGUI;

public class WingComStars : GComponent
{
	private GComponent _component;
	private GList _listStars;
	private GGroup _groupStar;
	private GTextField _textStarNum;

	public WingComStars(GComponent component)
	{
		_component = component;
		_listStars = _component.GetChild("listStars") as GList;
		_groupStar = _component.GetChild("groupStar") as GGroup;
		_textStarNum = _component.GetChild("textStarNum") as GTextField;
		_listStars.itemRenderer = OnListStarRenderer;
	}

	private void OnListStarRenderer(int index, GObject item)
	{
	}

	public void Refresh(int star)
	{
		if (star <= 0)
		{
			_listStars.visible = false;
			_groupStar.visible = false;
		}
		else if (star > 5)
		{
			_listStars.visible = false;
			_groupStar.visible = true;
			_textStarNum.text = star.ToString();
		}
		else
		{
			_listStars.visible = true;
			_groupStar.visible = false;
			_listStars.numItems = star;
		}
	}
}
