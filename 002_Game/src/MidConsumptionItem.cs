/*
 * Binds one row's status controller, progress bar, receive button, prize list and two text fields
 * from a FairyGUI component.
 */
using FairyGUI;

public class MidConsumptionItem
{
	/// <summary>
	/// A missing "cStatus" controller yields null here without an error.
	/// </summary>
	public Controller cStatus;
	public GProgressBar proBar;
	public GButton btnReceive;
	public GList listPrize;
	public GTextField labTimeReward;
	public GTextField labCountDown;
	public MidConsumptionItem(GComponent root)
	{
		cStatus = root.GetController("cStatus");
		proBar = root.GetChild("proBar").asProgress;
		btnReceive = root.GetChild("btnReceive").asButton;
		listPrize = root.GetChild("listPrize").asList;
		labTimeReward = root.GetChild("labTimeReward").asTextField;
		labCountDown = root.GetChild("labCountDown").asTextField;
	}
}
