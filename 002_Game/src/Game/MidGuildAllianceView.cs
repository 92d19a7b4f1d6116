/*
 * Binds two buttons, two lists and three text fields of a FairyGUI component to public fields by
 * child name in the constructor.
 */
using FairyGUI;
namespace Game
{
	public class MidGuildAllianceView
	{
		public FairyGUI.GButton btnInvite;
		public FairyGUI.GButton btnCopy;
		public FairyGUI.GList listMyGuildFriend;
		public FairyGUI.GList listRules;
		public FairyGUI.GTextField txtMyGuildId;
		public FairyGUI.GTextField txtCD;
		public FairyGUI.GTextField txtMergeTip;
		public MidGuildAllianceView(FairyGUI.GComponent root)
		{
			this.btnInvite = (root.GetChild("btnInvite").asButton);
			this.btnCopy = (root.GetChild("btnCopy").asButton);
			this.listMyGuildFriend = (root.GetChild("listMyGuildFriend").asList);
			this.listRules = (root.GetChild("listRules").asList);
			// Each text field is found by its own exact name, so renaming one in the layout leaves
			// only that field null or failing.
			this.txtMyGuildId = (root.GetChild("txtMyGuildId").asTextField);
			this.txtCD = (root.GetChild("txtCD").asTextField);
			this.txtMergeTip = (root.GetChild("txtMergeTip").asTextField);
		}
	}
}
