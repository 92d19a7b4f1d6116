/*
 * Binds a background label, a component named comNumCtrl, two buttons and a rich text content
 * field of a FairyGUI component to public fields at construction.
 */
using FairyGUI;
namespace Game
{
	public class MidGuildConvertResView
	{
		public FairyGUI.GLabel comBg;
		public FairyGUI.GComponent comNumCtrl;
		public FairyGUI.GButton btnConfirm;
		public FairyGUI.GButton btnInput;
		public FairyGUI.GRichTextField txtContent;
		public MidGuildConvertResView(FairyGUI.GComponent root)
		{
			this.comBg = (root.GetChild("comBg").asLabel);
			this.comNumCtrl = (root.GetChild("comNumCtrl").asCom);
			this.btnConfirm = (root.GetChild("btnConfirm").asButton);
			this.btnInput = (root.GetChild("btnInput").asButton);
			this.txtContent = (root.GetChild("txtContent").asRichTextField);
		}
	}
}
