/*
 * Keeps a background label, two content components and a tab list of a FairyGUI component as
 * fields, each found by name once in the constructor.
 */
using FairyGUI;

public class MidBagOtherPlayerInfoView
{
		public GLabel comBg;
		public GComponent pageAttr;
		public GComponent objEquipInfo;
		public GList list_tab;

		public MidBagOtherPlayerInfoView(GComponent root)
		{
				comBg = root.GetChild("comBg").asLabel;
				pageAttr = root.GetChild("pageAttr").asCom;
				objEquipInfo = root.GetChild("objEquipInfo").asCom;
				list_tab = root.GetChild("list_tab").asList;
		}
}
