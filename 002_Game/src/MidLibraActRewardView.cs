/*
 * Exposes the single listReward list found under root by name.
 */
using FairyGUI;

public class MidLibraActRewardView
{
	public GList listReward;

	
	public MidLibraActRewardView(GComponent root)
	{
		listReward = root.GetChild("listReward").asList;
	}
}
