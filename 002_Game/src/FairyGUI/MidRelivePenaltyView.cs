/*
 * Binds a progress bar and two text fields of the given component by name when constructed.
 */
namespace FairyGUI
{
	public class MidRelivePenaltyView
	{
		public GProgressBar bar;
		public GTextField killTips;
		public GTextField time;

		public MidRelivePenaltyView(GComponent root)
		{
			bar = root.GetChild("bar").asProgress;
			killTips = root.GetChild("killTips").asTextField;
			time = root.GetChild("time").asTextField;
		}
	}
}
