/*
 * Resolves two controllers, a background label, several components, a help button, a group and a
 * tab list from one FairyGUI component, and keeps them as public fields.
 */
using FairyGUI;
namespace Game
{
	public class MidGoldEquipFeedView
	{
		public FairyGUI.Controller Function;
		public FairyGUI.Controller EquipPos;
		public FairyGUI.GLabel comBg;
		public FairyGUI.GComponent equipListCom;
		public FairyGUI.GComponent Intensify;
		public FairyGUI.GComponent awaken;
		public FairyGUI.GComponent refine;
		public FairyGUI.GComponent evolve;
		public FairyGUI.GButton btnHelp;
		public FairyGUI.GComponent moneyBar;
		public FairyGUI.GGroup CONTENT;
		public FairyGUI.GList tabList;
		public MidGoldEquipFeedView(FairyGUI.GComponent root)
		{
			this.Function = root.GetController("Function");
			this.EquipPos = root.GetController("EquipPos");
			this.comBg = (root.GetChild("comBg").asLabel);
			this.equipListCom = (root.GetChild("equipListCom").asCom);
			// Intensify, awaken, refine and evolve are bound as untyped components, and their own
			// children are not looked up here.
			this.Intensify = (root.GetChild("Intensify").asCom);
			this.awaken = (root.GetChild("awaken").asCom);
			this.refine = (root.GetChild("refine").asCom);
			this.evolve = (root.GetChild("evolve").asCom);
			this.btnHelp = (root.GetChild("btnHelp").asButton);
			this.moneyBar = (root.GetChild("moneyBar").asCom);
			// Field names keep the exact case of the child names, such as CONTENT, because each
			// lookup matches the name string.
			this.CONTENT = (root.GetChild("CONTENT").asGroup);
			this.tabList = (root.GetChild("tabList").asList);
		}
	}
}
