/*
 * Exposes the single listLevelReward list from the given root.
 */
using FairyGUI;

public class MidLevelRewardView
{
	public GList listLevelReward;

	
	public MidLevelRewardView(GComponent root)
	{
		listLevelReward = root.GetChild("listLevelReward").asList;
	}
}
