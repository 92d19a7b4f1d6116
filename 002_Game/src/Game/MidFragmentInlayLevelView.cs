/*
 * Binds a FairyGUI component's controller, background label, close button and text fields to
 * public fields by child name, with every lookup done in the constructor.
 */
using FairyGUI;
namespace Game
{
	public class MidFragmentInlayLevelView
	{
		public FairyGUI.Controller ctrlType;
		public FairyGUI.GLabel comBg;
		public FairyGUI.GButton btnClose;
		public FairyGUI.GTextField textTitle;
		public FairyGUI.GTextField textCurLevel;
		public FairyGUI.GTextField textNextLevel;
		public FairyGUI.GTextField textMaxLevel;
		public FairyGUI.GTextField textDes_1;
		public FairyGUI.GTextField textDes_2;
		public MidFragmentInlayLevelView(FairyGUI.GComponent root)
		{
			this.ctrlType = root.GetController("ctrlType");
			// asLabel gives null when comBg exists but is not a label. A name absent from the
			// component throws instead, because the cast is read from a null result.
			this.comBg = (root.GetChild("comBg").asLabel);
			this.btnClose = (root.GetChild("btnClose").asButton);
			this.textTitle = (root.GetChild("textTitle").asTextField);
			this.textCurLevel = (root.GetChild("textCurLevel").asTextField);
			this.textNextLevel = (root.GetChild("textNextLevel").asTextField);
			this.textMaxLevel = (root.GetChild("textMaxLevel").asTextField);
			this.textDes_1 = (root.GetChild("textDes_1").asTextField);
			this.textDes_2 = (root.GetChild("textDes_2").asTextField);
		}
	}
}
