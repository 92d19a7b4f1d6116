/*
 * Binds three labels, two buttons, a loader and three text fields of a FairyGUI component by name
 * at construction.
 */
namespace FairyGUI
{
	public class MidSeasonJieSuanTipView
	{
		public GLabel guildReward;
		public GLabel pvpReward;
		public GLabel pveReward;
		public GButton btnGo;
		public GButton btnClose;
		public GLoader imgBg;
		public GTextField txtTipWords;
		public GTextField txtCountDown;
		public GTextField txtType;

		public MidSeasonJieSuanTipView(GComponent root)
		{
			guildReward = root.GetChild("guildReward").asLabel;
			pvpReward = root.GetChild("pvpReward").asLabel;
			pveReward = root.GetChild("pveReward").asLabel;
			btnGo = root.GetChild("btnGo").asButton;
			btnClose = root.GetChild("btnClose").asButton;
			// imgBg is bound as a GLoader, so it stays null if the child of that name is a plain
			// image rather than a loader.
			imgBg = root.GetChild("imgBg").asLoader;
			txtTipWords = root.GetChild("txtTipWords").asTextField;
			txtCountDown = root.GetChild("txtCountDown").asTextField;
			txtType = root.GetChild("txtType").asTextField;
		}
	}
}
