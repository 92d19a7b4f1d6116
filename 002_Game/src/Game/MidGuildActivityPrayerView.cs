/*
 * Looks up a money bar, a background label, two item components, a background loader and a count
 * text field in a FairyGUI component, and stores them as public fields.
 */
using FairyGUI;
namespace Game
{
	public class MidGuildActivityPrayerView
	{
		public FairyGUI.GComponent moneyBar;
		public FairyGUI.GLabel viewBg;
		public FairyGUI.GComponent viewItem1;
		public FairyGUI.GComponent viewItem2;
		public FairyGUI.GLoader imgBg;
		public FairyGUI.GTextField labCount;
		public MidGuildActivityPrayerView(FairyGUI.GComponent root)
		{
			this.moneyBar = (root.GetChild("moneyBar").asCom);
			this.viewBg = (root.GetChild("viewBg").asLabel);
			this.viewItem1 = (root.GetChild("viewItem1").asCom);
			this.viewItem2 = (root.GetChild("viewItem2").asCom);
			this.imgBg = (root.GetChild("imgBg").asLoader);
			this.labCount = (root.GetChild("labCount").asTextField);
		}
	}
}
