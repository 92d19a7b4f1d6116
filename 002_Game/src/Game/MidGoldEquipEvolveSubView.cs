/*
 * Binds two controllers, four components, two buttons, three progress bars, a list and ten text
 * fields of one FairyGUI component to public fields. Each is found by name in the constructor. No
 * value is read or shown here, and later code fills the bars and texts through these fields.
 */
using FairyGUI;
namespace Game
{
	public class MidGoldEquipEvolveSubView
	{
		public FairyGUI.Controller ctType;
		public FairyGUI.Controller caffixCount;
		public FairyGUI.GComponent nextEquip;
		public FairyGUI.GButton nowEquip;
		public FairyGUI.GProgressBar affixBar1;
		public FairyGUI.GProgressBar affixBar2;
		public FairyGUI.GProgressBar affixBar3;
		public FairyGUI.GButton maxEquip;
		public FairyGUI.GComponent costCom;
		public FairyGUI.GComponent tipsCom;
		public FairyGUI.GComponent reListCom;
		public FairyGUI.GList goldList;
		public FairyGUI.GTextField retainLv;
		public FairyGUI.GTextField retainAwaken;
		public FairyGUI.GTextField nowName;
		public FairyGUI.GTextField nextName;
		public FairyGUI.GTextField retainCaffixCount;
		public FairyGUI.GTextField retainCaffixLv;
		public FairyGUI.GTextField affix1;
		public FairyGUI.GTextField affix2;
		public FairyGUI.GTextField affix3;
		public FairyGUI.GTextField maxName;
		public MidGoldEquipEvolveSubView(FairyGUI.GComponent root)
		{
			this.ctType = root.GetController("ctType");
			this.caffixCount = root.GetController("caffixCount");
			// nextEquip is bound as a plain component, while nowEquip and maxEquip are bound as
			// buttons. The three are therefore not interchangeable through these fields.
			this.nextEquip = (root.GetChild("nextEquip").asCom);
			this.nowEquip = (root.GetChild("nowEquip").asButton);
			// The progress bars use the asProgress cast, so a child of another type at these names
			// leaves the field null.
			this.affixBar1 = (root.GetChild("affixBar1").asProgress);
			this.affixBar2 = (root.GetChild("affixBar2").asProgress);
			this.affixBar3 = (root.GetChild("affixBar3").asProgress);
			this.maxEquip = (root.GetChild("maxEquip").asButton);
			this.costCom = (root.GetChild("costCom").asCom);
			this.tipsCom = (root.GetChild("tipsCom").asCom);
			this.reListCom = (root.GetChild("reListCom").asCom);
			this.goldList = (root.GetChild("goldList").asList);
			this.retainLv = (root.GetChild("retainLv").asTextField);
			this.retainAwaken = (root.GetChild("retainAwaken").asTextField);
			this.nowName = (root.GetChild("nowName").asTextField);
			this.nextName = (root.GetChild("nextName").asTextField);
			this.retainCaffixCount = (root.GetChild("retainCaffixCount").asTextField);
			this.retainCaffixLv = (root.GetChild("retainCaffixLv").asTextField);
			// affix1 to affix3 match affixBar1 to affixBar3 only by name. Nothing here ties a bar
			// to its text.
			this.affix1 = (root.GetChild("affix1").asTextField);
			this.affix2 = (root.GetChild("affix2").asTextField);
			this.affix3 = (root.GetChild("affix3").asTextField);
			this.maxName = (root.GetChild("maxName").asTextField);
		}
	}
}
