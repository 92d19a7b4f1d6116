/*
 * Looks up a controller and the named children of a FairyGUI component once, in the constructor,
 * and keeps them as typed public fields so later code can reach them without searching by name
 * again.
 */
using FairyGUI;
namespace Game
{
	public class MidFragmentInlayBagSubView
	{
		public FairyGUI.Controller ctrlType;
		public FairyGUI.GButton btnEquipPosType_0;
		public FairyGUI.GButton btnEquipPosType_1;
		public FairyGUI.GButton btnEquipPosType_2;
		public FairyGUI.GButton btnClearUp;
		public FairyGUI.GList listTab;
		public FairyGUI.GList listItem;
		public FairyGUI.GTextField textNoItems;
		public MidFragmentInlayBagSubView(FairyGUI.GComponent root)
		{
			// A missing controller name leaves ctrlType null rather than throwing.
			this.ctrlType = root.GetController("ctrlType");
			this.btnEquipPosType_0 = (root.GetChild("btnEquipPosType_0").asButton);
			this.btnEquipPosType_1 = (root.GetChild("btnEquipPosType_1").asButton);
			this.btnEquipPosType_2 = (root.GetChild("btnEquipPosType_2").asButton);
			this.btnClearUp = (root.GetChild("btnClearUp").asButton);
			this.listTab = (root.GetChild("listTab").asList);
			this.listItem = (root.GetChild("listItem").asList);
			this.textNoItems = (root.GetChild("textNoItems").asTextField);
		}
	}
}
