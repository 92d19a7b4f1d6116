/*
 * Keeps the list and the time text field that are looked up by name on the root.
 */
using FairyGUI;

/// <summary>
/// MidOnlineRewardView
/// </summary>
public class MidOnlineRewardView
{
	public GList listOnlineReward;
	public GTextField labTime;
	public MidOnlineRewardView(GComponent root)
	{
		listOnlineReward = root.GetChild("listOnlineReward").asList;
		labTime = root.GetChild("labTime").asTextField;
	}
}
