/*
 * Wraps a FairyGUI component holding three sub view components, a money bar, a tab list and a page
 * controller, each found by name in the constructor.
 */
using FairyGUI;
namespace Game
{
	public class MidFragmentInlayMainView
	{
		public FairyGUI.Controller ctrlPage;
		public FairyGUI.GLabel comBg;
		public FairyGUI.GComponent FragmentInlayAddSubView;
		public FairyGUI.GComponent FragmentInlaySynSubView;
		public FairyGUI.GComponent FragmentInlayBagSubView;
		public FairyGUI.GButton btnTips;
		public FairyGUI.GComponent comMoneyBar;
		public FairyGUI.GList listTab;
		public MidFragmentInlayMainView(FairyGUI.GComponent root)
		{
			this.ctrlPage = root.GetController("ctrlPage");
			this.comBg = (root.GetChild("comBg").asLabel);
			// These fields are typed only as GComponent, so their own children still have to be
			// looked up by whoever uses them.
			this.FragmentInlayAddSubView = (root.GetChild("FragmentInlayAddSubView").asCom);
			this.FragmentInlaySynSubView = (root.GetChild("FragmentInlaySynSubView").asCom);
			this.FragmentInlayBagSubView = (root.GetChild("FragmentInlayBagSubView").asCom);
			this.btnTips = (root.GetChild("btnTips").asButton);
			this.comMoneyBar = (root.GetChild("comMoneyBar").asCom);
			this.listTab = (root.GetChild("listTab").asList);
		}
	}
}
