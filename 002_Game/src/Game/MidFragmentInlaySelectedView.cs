/*
 * Collects the controller ctrType and the named children of a FairyGUI component into public
 * fields at construction.
 */
using FairyGUI;
namespace Game
{
	public class MidFragmentInlaySelectedView
	{
		public FairyGUI.Controller ctrType;
		public FairyGUI.GLabel comBg;
		public FairyGUI.GButton btnAdd;
		public FairyGUI.GList listItem;
		public FairyGUI.GTextField textTitle;
		public FairyGUI.GTextField textDes_2;
		public FairyGUI.GTextField textDes_1;
		public MidFragmentInlaySelectedView(FairyGUI.GComponent root)
		{
			// The controller name here is ctrType, not the ctrlType used by the sibling views, so
			// the lookup must match that exact string.
			this.ctrType = root.GetController("ctrType");
			this.comBg = (root.GetChild("comBg").asLabel);
			this.btnAdd = (root.GetChild("btnAdd").asButton);
			this.listItem = (root.GetChild("listItem").asList);
			this.textTitle = (root.GetChild("textTitle").asTextField);
			this.textDes_2 = (root.GetChild("textDes_2").asTextField);
			this.textDes_1 = (root.GetChild("textDes_1").asTextField);
		}
	}
}
