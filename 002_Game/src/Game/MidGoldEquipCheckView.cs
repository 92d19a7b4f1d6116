/*
 * Binds a controller, three buttons, a background image, and title and content text fields of a
 * FairyGUI component to public fields at construction.
 */
using FairyGUI;
namespace Game
{
	public class MidGoldEquipCheckView
	{
		public FairyGUI.Controller ctType;
		public FairyGUI.GButton btnOk;
		public FairyGUI.GButton btnCancel;
		public FairyGUI.GButton btnClose;
		public FairyGUI.GImage imgBg;
		public FairyGUI.GRichTextField txtContent;
		public FairyGUI.GTextField txtTitle;
		public MidGoldEquipCheckView(FairyGUI.GComponent root)
		{
			this.ctType = root.GetController("ctType");
			this.btnOk = (root.GetChild("btnOk").asButton);
			this.btnCancel = (root.GetChild("btnCancel").asButton);
			this.btnClose = (root.GetChild("btnClose").asButton);
			this.imgBg = (root.GetChild("imgBg").asImage);
			// txtContent is cast to a rich text field, while txtTitle uses the plain text field
			// cast.
			this.txtContent = (root.GetChild("txtContent").asRichTextField);
			this.txtTitle = (root.GetChild("txtTitle").asTextField);
		}
	}
}
