/*
 * Fills typed public fields from a FairyGUI root by exact child name, all in the constructor. The
 * fields cover a money bar, nine box components, paired cost labels and buttons, a box group and
 * several text fields. Each lookup depends only on the root, so the order of the assignments does
 * not matter. The class holds no logic of its own. Other code works with the window through these
 * references.
 */
using FairyGUI;

/// <summary>
/// MidMagicBoxView
/// </summary>
public class MidMagicBoxView
{
	public GComponent moneyBar;
	public GButton btnTips;
	public GButton btnClose;
	/// <summary>
	/// The nine boxes are kept as plain GComponent fields, itemBox_1 through itemBox_9, not as a
	/// list. Code that walks over them must name each field.
	/// </summary>
	public GComponent itemBox_1;
	public GComponent itemBox_2;
	public GComponent itemBox_3;
	public GComponent itemBox_4;
	public GComponent itemBox_5;
	public GComponent itemBox_6;
	public GComponent itemBox_7;
	public GComponent itemBox_8;
	public GComponent itemBox_9;
	/// <summary>
	/// Each cost label sits beside the button with the same suffix: itemCost_1 with btnWish_1, and
	/// itemCost_10 with btnWish_10.
	/// </summary>
	public GLabel itemCost_1;
	public GButton btnWish_1;
	public GLabel itemCost_10;
	public GButton btnWish_10;
	public GButton btnProbability;
	public GButton btnAwardRecords;
	public GComponent comBar;
	/// <summary>
	/// groupBoxs is looked up as a GGroup, a layout grouping of other children rather than a
	/// container that owns them.
	/// </summary>
	public GGroup groupBoxs;
	public GTextField textTime;
	public GTextField textTimesDes;
	public GTextField textTimes;
	public MidMagicBoxView(GComponent root)
	{
		moneyBar = root.GetChild("moneyBar").asCom;
		btnTips = root.GetChild("btnTips").asButton;
		btnClose = root.GetChild("btnClose").asButton;
		itemBox_1 = root.GetChild("itemBox_1").asCom;
		itemBox_2 = root.GetChild("itemBox_2").asCom;
		itemBox_3 = root.GetChild("itemBox_3").asCom;
		itemBox_4 = root.GetChild("itemBox_4").asCom;
		itemBox_5 = root.GetChild("itemBox_5").asCom;
		itemBox_6 = root.GetChild("itemBox_6").asCom;
		itemBox_7 = root.GetChild("itemBox_7").asCom;
		itemBox_8 = root.GetChild("itemBox_8").asCom;
		itemBox_9 = root.GetChild("itemBox_9").asCom;
		itemCost_1 = root.GetChild("itemCost_1").asLabel;
		btnWish_1 = root.GetChild("btnWish_1").asButton;
		itemCost_10 = root.GetChild("itemCost_10").asLabel;
		btnWish_10 = root.GetChild("btnWish_10").asButton;
		btnProbability = root.GetChild("btnProbability").asButton;
		btnAwardRecords = root.GetChild("btnAwardRecords").asButton;
		comBar = root.GetChild("comBar").asCom;
		groupBoxs = root.GetChild("groupBoxs").asGroup;
		textTime = root.GetChild("textTime").asTextField;
		textTimesDes = root.GetChild("textTimesDes").asTextField;
		textTimes = root.GetChild("textTimes").asTextField;
	}
}
