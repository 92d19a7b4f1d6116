/*
 * Caches the recharge button, item list, banner loader and today's amount text field of a FairyGUI
 * component.
 */
using FairyGUI;

public class MidDailyRechargeView
{
	public GButton btnGoRecharge;
	public GList dailyRechargeItemList;
	public GLoader banner;
	public GTextField textTodayRechargeNum;
	public MidDailyRechargeView(GComponent root)
	{
		btnGoRecharge = root.GetChild("btnGoRecharge").asButton;
		dailyRechargeItemList = root.GetChild("dailyRechargeItemList").asList;
		banner = root.GetChild("banner").asLoader;
		textTodayRechargeNum = root.GetChild("textTodayRechargeNum").asTextField;
	}
}
