/*
 * Fetches a status controller, three buttons, a tag component, two text fields and two lists by
 * name from a FairyGUI root, once, in the constructor. It defines no behaviour beyond this.
 */
using FairyGUI;

/// <summary>
/// MidMonthCardView
/// </summary>
public class MidMonthCardView
{
	/// <summary>
	/// cStatus comes from the root's controllers, not from its children.
	/// </summary>
	public Controller cStatus;
	/// <summary>
	/// The three buttons are separate fields. Nothing here decides which one is shown at a time.
	/// </summary>
	public GButton btnBuy;
	public GButton btnAlreadyGet;
	public GButton btnGetReward;
	public GComponent tag;
	public GTextField textExpireTime;
	public GTextField moneyText;
	public GList rewardList;
	public GList dailyList;
	public MidMonthCardView(GComponent root)
	{
		cStatus = root.GetController("cStatus");
		btnBuy = root.GetChild("btnBuy").asButton;
		btnAlreadyGet = root.GetChild("btnAlreadyGet").asButton;
		btnGetReward = root.GetChild("btnGetReward").asButton;
		tag = root.GetChild("tag").asCom;
		textExpireTime = root.GetChild("textExpireTime").asTextField;
		moneyText = root.GetChild("moneyText").asTextField;
		rewardList = root.GetChild("rewardList").asList;
		dailyList = root.GetChild("dailyList").asList;
	}
}
