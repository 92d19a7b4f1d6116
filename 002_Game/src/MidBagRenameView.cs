/*
 * Binds a FairyGUI component's rename and close buttons and its name input field, each looked up
 * by name.
 */
using FairyGUI;

public class MidBagRenameView
{
		public GButton btnRename;
		public GButton btnClose;
		public GTextInput inputName;

		public MidBagRenameView(GComponent root)
		{
				btnRename = root.GetChild("btnRename").asButton;
				btnClose = root.GetChild("btnClose").asButton;
				inputName = root.GetChild("inputName").asTextInput;
		}
}
