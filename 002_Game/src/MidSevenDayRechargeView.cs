/*
 * Finds the seven-day recharge window's buttons, reward item, list and text fields in a FairyGUI
 * component by name once, for the view code to fill and wire up.
 */
using FairyGUI;

/// <summary>
/// Binds the children SevenDayRechargeView reads, by their names in its FairyGUI component.
/// </summary>
public class MidSevenDayRechargeView
{
	public GButton btnGoRecharge;
	public GButton btnTips;
	public GComponent itemReward;
	public GList listRechargeItems;
	public GTextField textDayDisplay;
	public GTextField textDailyRechargeNum;
	public GTextField textTime;
	/// <summary>
	/// All lookups run here, so every field is set before the view first uses it.
	/// </summary>
	public MidSevenDayRechargeView(GComponent root)
	{
		btnGoRecharge = root.GetChild("btnGoRecharge").asButton;
		btnTips = root.GetChild("btnTips").asButton;
		itemReward = root.GetChild("itemReward").asCom;
		listRechargeItems = root.GetChild("listRechargeItems").asList;
		textDayDisplay = root.GetChild("textDayDisplay").asTextField;
		textDailyRechargeNum = root.GetChild("textDailyRechargeNum").asTextField;
		textTime = root.GetChild("textTime").asTextField;
	}
}
