/*
 * Binds a controller, a background label, two tab buttons and three sub view components of a
 * FairyGUI component to public fields by name.
 */
using FairyGUI;
namespace Game
{
	public class MidFriendView
	{
		public FairyGUI.Controller cUi;
		public FairyGUI.GLabel viewBg;
		public FairyGUI.GComponent viewRecently;
		public FairyGUI.GComponent viewBest;
		public FairyGUI.GButton btnTab1;
		public FairyGUI.GButton btnTab2;
		public FairyGUI.GComponent viewChat;
		public MidFriendView(FairyGUI.GComponent root)
		{
			this.cUi = root.GetController("cUi");
			this.viewBg = (root.GetChild("viewBg").asLabel);
			// The sub views are kept as untyped components, and their own children are not looked
			// up here.
			this.viewRecently = (root.GetChild("viewRecently").asCom);
			this.viewBest = (root.GetChild("viewBest").asCom);
			this.btnTab1 = (root.GetChild("btnTab1").asButton);
			this.btnTab2 = (root.GetChild("btnTab2").asButton);
			this.viewChat = (root.GetChild("viewChat").asCom);
		}
	}
}
