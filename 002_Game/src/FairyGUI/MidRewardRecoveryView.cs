/*
 * Binds one controller and seven named children, among them a list and three text fields, from a
 * FairyGUI component at construction.
 */
namespace FairyGUI
{
	public class MidRewardRecoveryView
	{
		public Controller cNull;
		public GComponent comMoneyBar;
		public GButton btnClose;
		public GButton btnTips;
		public GList list;
		public GTextField day;
		public GTextField time;
		public GTextField count;

		public MidRewardRecoveryView(GComponent root)
		{
			// The controller is fetched before the children, but no lookup depends on another, so
			// the order of these steps can change freely.
			cNull = root.GetController("cNull");
			comMoneyBar = root.GetChild("comMoneyBar").asCom;
			btnClose = root.GetChild("btnClose").asButton;
			btnTips = root.GetChild("btnTips").asButton;
			list = root.GetChild("list").asList;
			day = root.GetChild("day").asTextField;
			time = root.GetChild("time").asTextField;
			count = root.GetChild("count").asTextField;
		}
	}
}
