/*
 * Binds a controller, a background label, four buttons, two lists, a text field and a text input
 * of a FairyGUI component to public fields. Each is found by name in the constructor.
 */
using FairyGUI;
namespace Game
{
	public class MidFriendFindView
	{
		public FairyGUI.Controller cUi;
		public FairyGUI.GLabel viewBg;
		public FairyGUI.GButton btnAllYes;
		public FairyGUI.GButton btnAllNo;
		public FairyGUI.GButton btnBack;
		public FairyGUI.GButton btnFind;
		public FairyGUI.GList listAdd;
		public FairyGUI.GList listFind;
		public FairyGUI.GTextField labTishi;
		public FairyGUI.GTextInput inputFindName;
		public MidFriendFindView(FairyGUI.GComponent root)
		{
			this.cUi = root.GetController("cUi");
			this.viewBg = (root.GetChild("viewBg").asLabel);
			this.btnAllYes = (root.GetChild("btnAllYes").asButton);
			this.btnAllNo = (root.GetChild("btnAllNo").asButton);
			this.btnBack = (root.GetChild("btnBack").asButton);
			this.btnFind = (root.GetChild("btnFind").asButton);
			this.listAdd = (root.GetChild("listAdd").asList);
			this.listFind = (root.GetChild("listFind").asList);
			this.labTishi = (root.GetChild("labTishi").asTextField);
			// inputFindName is cast with asTextInput, so a child of that name that is a plain text
			// field would give null here.
			this.inputFindName = (root.GetChild("inputFindName").asTextInput);
		}
	}
}
