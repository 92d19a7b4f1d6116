/*
 * Binds seven named children of a FairyGUI component to typed fields at construction.
 */
namespace FairyGUI
{
	public class MidRecoverRoleView
	{
		public GLabel bg;
		public GButton btnCancel;
		public GButton btnConfirm;
		public GButton btnRelDelete;
		public GGroup CONTENTS;
		public GList list_role;
		public GTextField noTips;

		/// <summary>
		/// Each as-cast yields null on a type mismatch, so a field can be null even when a child of
		/// that name exists.
		/// </summary>
		public MidRecoverRoleView(GComponent root)
		{
			bg = root.GetChild("bg").asLabel;
			btnCancel = root.GetChild("btnCancel").asButton;
			btnConfirm = root.GetChild("btnConfirm").asButton;
			btnRelDelete = root.GetChild("btnRelDelete").asButton;
			CONTENTS = root.GetChild("CONTENTS").asGroup;
			list_role = root.GetChild("list_role").asList;
			noTips = root.GetChild("noTips").asTextField;
		}
	}
}
