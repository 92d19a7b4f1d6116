/*
 * Resolves a close button, two lists and four text fields from a FairyGUI component and keeps them
 * as public fields for later use.
 */
using FairyGUI;
namespace Game
{
	public class MidGuildCallACBossView
	{
		public FairyGUI.GButton btnClose;
		public FairyGUI.GList listMap;
		public FairyGUI.GList listBoss;
		public FairyGUI.GTextField txtDes;
		public FairyGUI.GTextField txtRemainTimes;
		public FairyGUI.GTextField txtCountDown;
		public FairyGUI.GTextField txtDes2;
		public MidGuildCallACBossView(FairyGUI.GComponent root)
		{
			this.btnClose = (root.GetChild("btnClose").asButton);
			this.listMap = (root.GetChild("listMap").asList);
			this.listBoss = (root.GetChild("listBoss").asList);
			// txtDes and txtDes2 are two distinct text fields, each bound by its own name.
			this.txtDes = (root.GetChild("txtDes").asTextField);
			this.txtRemainTimes = (root.GetChild("txtRemainTimes").asTextField);
			this.txtCountDown = (root.GetChild("txtCountDown").asTextField);
			this.txtDes2 = (root.GetChild("txtDes2").asTextField);
		}
	}
}
