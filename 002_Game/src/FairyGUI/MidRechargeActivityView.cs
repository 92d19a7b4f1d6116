/*
 * Looks up six named children of a FairyGUI component once, in the constructor, and keeps them as
 * typed fields: two components, a button, a list, a loader and a text field.
 */
namespace FairyGUI
{
	public class MidRechargeActivityView
	{
		public GComponent panelContainer;
		public GButton btnClose;
		public GComponent comMoneyBar;
		public GList listTab;
		public GLoader bg;
		public GTextField textTitleSeason;

		public MidRechargeActivityView(GComponent root)
		{
			panelContainer = root.GetChild("panelContainer").asCom;
			btnClose = root.GetChild("btnClose").asButton;
			comMoneyBar = root.GetChild("comMoneyBar").asCom;
			listTab = root.GetChild("listTab").asList;
			bg = root.GetChild("bg").asLoader;
			textTitleSeason = root.GetChild("textTitleSeason").asTextField;
		}
	}
}
