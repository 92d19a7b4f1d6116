/*
 * Binds one level reward entry's Status controller, receive button, reward list and title text
 * field.
 */
using FairyGUI;

public class MidLevelRewardItem
{
	public Controller Status;
	public GButton btnReceive;
	public GList rewardList;
	public GTextField title;

	
	public MidLevelRewardItem(GComponent root)
	{
		Status = root.GetController("Status");
		btnReceive = root.GetChild("btnReceive").asButton;
		rewardList = root.GetChild("rewardList").asList;
		title = root.GetChild("title").asTextField;
	}
}
