/*
 * Resolves three controllers, plus the buttons, chat list, name text, input and tip text of a
 * FairyGUI component, by name. It keeps them as public fields for the code that drives them.
 */
using FairyGUI;
namespace Game
{
	public class MidFriendChatSubView
	{
		public FairyGUI.Controller cUi;
		public FairyGUI.Controller cSend;
		public FairyGUI.Controller ctIsStranger;
		public FairyGUI.GButton btnAdd;
		public FairyGUI.GButton btnClear;
		public FairyGUI.GButton btnFace;
		public FairyGUI.GButton btnSend;
		public FairyGUI.GList listChat;
		public FairyGUI.GTextField labName;
		public FairyGUI.GTextInput inputChat;
		public FairyGUI.GTextField txtStrangerTip;
		public MidFriendChatSubView(FairyGUI.GComponent root)
		{
			// All three controllers are looked up before any child. GetController does not throw
			// on a missing name, so any of them may be null.
			this.cUi = root.GetController("cUi");
			this.cSend = root.GetController("cSend");
			this.ctIsStranger = root.GetController("ctIsStranger");
			this.btnAdd = (root.GetChild("btnAdd").asButton);
			this.btnClear = (root.GetChild("btnClear").asButton);
			this.btnFace = (root.GetChild("btnFace").asButton);
			this.btnSend = (root.GetChild("btnSend").asButton);
			this.listChat = (root.GetChild("listChat").asList);
			this.labName = (root.GetChild("labName").asTextField);
			this.inputChat = (root.GetChild("inputChat").asTextInput);
			this.txtStrangerTip = (root.GetChild("txtStrangerTip").asTextField);
		}
	}
}
