/*
 * Binds eighteen named children of a FairyGUI component, among them four numbered item components,
 * five buttons, two lists, a loader and three text fields, once in the constructor.
 */
namespace FairyGUI
{
	public class MidRuneCompoundView
	{
		public GLabel comBg;
		public GComponent itemCom_1;
		public GComponent itemCom_2;
		public GComponent itemCom_3;
		public GComponent itemCom_4;
		public GButton btnTip;
		public GComponent comNum;
		public GButton btnOneClickAdd;
		public GButton btnCraft;
		public GButton btnTips;
		public GButton btnBag;
		public GImage imageWenhao;
		public GList listTab;
		public GList listItem;
		public GLoader loaderIcon;
		public GTextField textItemName;
		public GTextField textDes;
		public GTextField textNoItems;

		public MidRuneCompoundView(GComponent root)
		{
			comBg = root.GetChild("comBg").asLabel;
			// The numbered item components are held as four separate fields rather than an array,
			// so code that loops over them must list each one.
			itemCom_1 = root.GetChild("itemCom_1").asCom;
			itemCom_2 = root.GetChild("itemCom_2").asCom;
			itemCom_3 = root.GetChild("itemCom_3").asCom;
			itemCom_4 = root.GetChild("itemCom_4").asCom;
			// btnTip and btnTips are distinct children with distinct names; each lookup must match
			// its own name exactly.
			btnTip = root.GetChild("btnTip").asButton;
			comNum = root.GetChild("comNum").asCom;
			btnOneClickAdd = root.GetChild("btnOneClickAdd").asButton;
			btnCraft = root.GetChild("btnCraft").asButton;
			btnTips = root.GetChild("btnTips").asButton;
			btnBag = root.GetChild("btnBag").asButton;
			imageWenhao = root.GetChild("imageWenhao").asImage;
			listTab = root.GetChild("listTab").asList;
			listItem = root.GetChild("listItem").asList;
			loaderIcon = root.GetChild("loaderIcon").asLoader;
			textItemName = root.GetChild("textItemName").asTextField;
			textDes = root.GetChild("textDes").asTextField;
			textNoItems = root.GetChild("textNoItems").asTextField;
		}
	}
}
