/*
 * Caches the recharge button, prize list and two text fields of a FairyGUI component as typed
 * fields.
 */
using FairyGUI;

public class MidConsumptionView
{
	public GButton btnGoRecharge;
	public GList listPrize;
	public GTextField labTime;
	public GTextField textTodayRechargeNum;
	public MidConsumptionView(GComponent root)
	{
		btnGoRecharge = root.GetChild("btnGoRecharge").asButton;
		listPrize = root.GetChild("listPrize").asList;
		labTime = root.GetChild("labTime").asTextField;
		textTodayRechargeNum = root.GetChild("textTodayRechargeNum").asTextField;
	}
}
