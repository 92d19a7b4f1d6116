/*
 * Binds the controller cUi, two buttons, two lists and a text input from a FairyGUI component to
 * public fields at construction.
 */
using FairyGUI;
namespace Game
{
	public class MidFriendBestFriendSubView
	{
		public FairyGUI.Controller cUi;
		public FairyGUI.GButton btnFind;
		public FairyGUI.GButton btnAdd;
		public FairyGUI.GList listInfo;
		public FairyGUI.GList listInfoFind;
		public FairyGUI.GTextInput inputName;
		public MidFriendBestFriendSubView(FairyGUI.GComponent root)
		{
			this.cUi = root.GetController("cUi");
			this.btnFind = (root.GetChild("btnFind").asButton);
			this.btnAdd = (root.GetChild("btnAdd").asButton);
			this.listInfo = (root.GetChild("listInfo").asList);
			// listInfo and listInfoFind are separate lists, each bound by its own exact name.
			this.listInfoFind = (root.GetChild("listInfoFind").asList);
			this.inputName = (root.GetChild("inputName").asTextInput);
		}
	}
}
