/*
 * Looks up two controllers, three buttons and a list from a FairyGUI component and keeps them as
 * public fields.
 */
using FairyGUI;
namespace Game
{
	public class MidFriendRecentlySubView
	{
		public FairyGUI.Controller cUi;
		public FairyGUI.Controller cType;
		public FairyGUI.GButton btnTab1;
		public FairyGUI.GButton btnTab2;
		public FairyGUI.GButton btnAdd;
		public FairyGUI.GList listInfo;
		public MidFriendRecentlySubView(FairyGUI.GComponent root)
		{
			this.cUi = root.GetController("cUi");
			// cType is a second controller distinct from cUi, found by its own name.
			this.cType = root.GetController("cType");
			this.btnTab1 = (root.GetChild("btnTab1").asButton);
			this.btnTab2 = (root.GetChild("btnTab2").asButton);
			this.btnAdd = (root.GetChild("btnAdd").asButton);
			this.listInfo = (root.GetChild("listInfo").asList);
		}
	}
}
