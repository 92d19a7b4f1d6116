/*
 * Binds the many named parts of one FairyGUI component to public fields in a single constructor
 * pass: a controller, four item components, buttons, lists, an icon loader and text fields.
 * Nothing else runs here, and later code reads and writes the widgets through these fields. Each
 * lookup stands alone, so the order of the assignments does not change the result.
 */
using FairyGUI;
namespace Game
{
	public class MidFragmentInlaySynSubView
	{
		public FairyGUI.Controller ctrlType;
		public FairyGUI.GComponent itemCom_1;
		public FairyGUI.GComponent itemCom_2;
		public FairyGUI.GComponent itemCom_3;
		public FairyGUI.GComponent itemCom_4;
		public FairyGUI.GButton btnTip;
		public FairyGUI.GComponent comNum;
		public FairyGUI.GButton btnEquipPosType_1;
		public FairyGUI.GButton btnEquipPosType_2;
		public FairyGUI.GButton btnOneClickAdd;
		public FairyGUI.GButton btnCraft;
		public FairyGUI.GImage imageWenhao;
		public FairyGUI.GList listTab;
		public FairyGUI.GList listItem;
		public FairyGUI.GLoader loaderIcon;
		public FairyGUI.GTextField textItemName;
		public FairyGUI.GTextField textDes;
		public FairyGUI.GTextField textNoItems;
		public MidFragmentInlaySynSubView(FairyGUI.GComponent root)
		{
			this.ctrlType = root.GetController("ctrlType");
			// The four item components are numbered from 1, each bound by its own exact name.
			this.itemCom_1 = (root.GetChild("itemCom_1").asCom);
			this.itemCom_2 = (root.GetChild("itemCom_2").asCom);
			this.itemCom_3 = (root.GetChild("itemCom_3").asCom);
			this.itemCom_4 = (root.GetChild("itemCom_4").asCom);
			this.btnTip = (root.GetChild("btnTip").asButton);
			this.comNum = (root.GetChild("comNum").asCom);
			// Only position buttons 1 and 2 are looked up here. Unlike the bag sub view, no button
			// ending in 0 is bound.
			this.btnEquipPosType_1 = (root.GetChild("btnEquipPosType_1").asButton);
			this.btnEquipPosType_2 = (root.GetChild("btnEquipPosType_2").asButton);
			this.btnOneClickAdd = (root.GetChild("btnOneClickAdd").asButton);
			this.btnCraft = (root.GetChild("btnCraft").asButton);
			this.imageWenhao = (root.GetChild("imageWenhao").asImage);
			this.listTab = (root.GetChild("listTab").asList);
			this.listItem = (root.GetChild("listItem").asList);
			this.loaderIcon = (root.GetChild("loaderIcon").asLoader);
			this.textItemName = (root.GetChild("textItemName").asTextField);
			this.textDes = (root.GetChild("textDes").asTextField);
			this.textNoItems = (root.GetChild("textNoItems").asTextField);
		}
	}
}
