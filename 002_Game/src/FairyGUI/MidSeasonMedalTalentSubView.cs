/*
 * Binds twelve named children of a FairyGUI component, including two labels, three buttons, two
 * lists, a loader and three text fields, to fields in its constructor.
 */
namespace FairyGUI
{
	public class MidSeasonMedalTalentSubView
	{
		public GComponent comNode;
		public GButton btnGet;
		public GLabel labBuffCount;
		public GLabel labBuffTime;
		public GButton btnTips;
		public GButton btnReset;
		public GList listNormalAttr;
		public GList listBuffAttr;
		public GLoader imgBg;
		public GTextField txtRemainCount;
		public GTextField txttime;
		public GTextField txtSeasonName;

		public MidSeasonMedalTalentSubView(GComponent root)
		{
			comNode = root.GetChild("comNode").asCom;
			btnGet = root.GetChild("btnGet").asButton;
			labBuffCount = root.GetChild("labBuffCount").asLabel;
			labBuffTime = root.GetChild("labBuffTime").asLabel;
			btnTips = root.GetChild("btnTips").asButton;
			btnReset = root.GetChild("btnReset").asButton;
			listNormalAttr = root.GetChild("listNormalAttr").asList;
			listBuffAttr = root.GetChild("listBuffAttr").asList;
			// imgBg is read with asLoader, so the child of that name must be a GLoader or the
			// field is left null.
			imgBg = root.GetChild("imgBg").asLoader;
			txtRemainCount = root.GetChild("txtRemainCount").asTextField;
			txttime = root.GetChild("txttime").asTextField;
			txtSeasonName = root.GetChild("txtSeasonName").asTextField;
		}
	}
}
