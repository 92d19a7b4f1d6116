/*
 * Binds a label, two buttons, a component and a rich text field of a FairyGUI component as public
 * fields.
 */
using FairyGUI;

public class MidDungeonAddTimesView
{
	/// <summary>
	/// labHasNum is cast with asLabel, so a child of any other type leaves it null.
	/// </summary>
	public GLabel labHasNum;
	public GButton quxiao;
	public GButton queding;
	public GComponent com;
	public GRichTextField txtTimes;
	public MidDungeonAddTimesView(GComponent root)
	{
		labHasNum = root.GetChild("labHasNum").asLabel;
		quxiao = root.GetChild("quxiao").asButton;
		queding = root.GetChild("queding").asButton;
		com = root.GetChild("com").asCom;
		txtTimes = root.GetChild("txtTimes").asRichTextField;
	}
}
