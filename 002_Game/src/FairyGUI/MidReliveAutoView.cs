/*
 * Reads a progress bar and two text fields out of the given component by child name, once at
 * construction.
 */
namespace FairyGUI
{
	public class MidReliveAutoView
	{
		public GProgressBar bar;
		public GTextField killTips;
		public GTextField time;

		public MidReliveAutoView(GComponent root)
		{
			bar = root.GetChild("bar").asProgress;
			killTips = root.GetChild("killTips").asTextField;
			time = root.GetChild("time").asTextField;
		}
	}
}
