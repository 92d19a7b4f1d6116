/*
 * Looks up the buttons, background image, list and text fields of a FairyGUI component once in the
 * constructor and stores them as public fields.
 */
using FairyGUI;
namespace Game
{
	public class MidFragmentInlayUnlockView
	{
		public FairyGUI.GButton btnCancel;
		public FairyGUI.GButton btnOk;
		public FairyGUI.GImage imgBg;
		public FairyGUI.GList listItem;
		public FairyGUI.GRichTextField textContent_1;
		public FairyGUI.GRichTextField textContent_2;
		public FairyGUI.GTextField textTitle;
		public MidFragmentInlayUnlockView(FairyGUI.GComponent root)
		{
			this.btnCancel = (root.GetChild("btnCancel").asButton);
			this.btnOk = (root.GetChild("btnOk").asButton);
			this.imgBg = (root.GetChild("imgBg").asImage);
			this.listItem = (root.GetChild("listItem").asList);
			// The two content fields are cast with asRichTextField, so a plain text field at those
			// names would give null.
			this.textContent_1 = (root.GetChild("textContent_1").asRichTextField);
			this.textContent_2 = (root.GetChild("textContent_2").asRichTextField);
			this.textTitle = (root.GetChild("textTitle").asTextField);
		}
	}
}
