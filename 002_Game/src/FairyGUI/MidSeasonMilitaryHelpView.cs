/*
 * Binds a label, a group, two rich text fields and six text fields of a FairyGUI component by name
 * when constructed.
 */
namespace FairyGUI
{
	public class MidSeasonMilitaryHelpView
	{
		public GLabel viewBg;
		public GGroup upGruup;
		public GRichTextField txtPrivilege1;
		public GRichTextField txtPrivilege2;
		public GTextField dailyKillLimit;
		public GTextField dailyLimit;
		public GTextField upTips;
		public GTextField upTips2;
		public GTextField territoryLimit;
		public GTextField fieldLimit;

		public MidSeasonMilitaryHelpView(GComponent root)
		{
			viewBg = root.GetChild("viewBg").asLabel;
			upGruup = root.GetChild("upGruup").asGroup;
			// The two privilege fields use asRichTextField, so each child must be a
			// GRichTextField; a plain text field leaves the field null.
			txtPrivilege1 = root.GetChild("txtPrivilege1").asRichTextField;
			txtPrivilege2 = root.GetChild("txtPrivilege2").asRichTextField;
			dailyKillLimit = root.GetChild("dailyKillLimit").asTextField;
			dailyLimit = root.GetChild("dailyLimit").asTextField;
			upTips = root.GetChild("upTips").asTextField;
			upTips2 = root.GetChild("upTips2").asTextField;
			territoryLimit = root.GetChild("territoryLimit").asTextField;
			fieldLimit = root.GetChild("fieldLimit").asTextField;
		}
	}
}
