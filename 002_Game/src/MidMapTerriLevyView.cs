/*
 * Finds a background label, a button, two lists and two text fields by name on a FairyGUI root and
 * exposes them as public fields.
 */
using FairyGUI;

/// <summary>
/// MidMapTerriLevyView
/// </summary>
public class MidMapTerriLevyView
{
	public GLabel bg;
	public GButton btnLevy;
	/// <summary>
	/// The two reward lists are independent GList children, listReward and listReward2, each looked
	/// up by its own name.
	/// </summary>
	public GList listReward;
	public GList listReward2;
	public GTextField txtlevyDes;
	public GTextField txtTip;
	public MidMapTerriLevyView(GComponent root)
	{
		bg = root.GetChild("bg").asLabel;
		btnLevy = root.GetChild("btnLevy").asButton;
		listReward = root.GetChild("listReward").asList;
		listReward2 = root.GetChild("listReward2").asList;
		txtlevyDes = root.GetChild("txtlevyDes").asTextField;
		txtTip = root.GetChild("txtTip").asTextField;
	}
}
