/*
 * Resolves the add-attribute window's buttons, selection lists, title label and tip texts from a
 * FairyGUI component by name, so the view reads them as typed fields instead of searching each
 * time.
 */
using FairyGUI;

/// <summary>
/// Binds the children SkillAddAttrView reads, by their names in its FairyGUI component.
/// </summary>
public class MidSkillAddAttrView
{
	public GButton btnClose;
	public GButton btnUse;
	public GButton btnReset;
	public GButton btnResetPoint;
	public GButton btnGoSkillView;
	public GButton btnSuggest;
	public GButton tips1;
	public GLabel selTitle;
	public GList selList;
	public GList btnSelOptList;
	public GList noneAttr;
	public GList factionAttr;
	public GRichTextField tips;
	public GTextField num;
	public GTextField tipsReset;
	/// <summary>
	/// Lookups cover root's direct children only, so a renamed or moved child breaks construction
	/// of this binder.
	/// </summary>
	public MidSkillAddAttrView(GComponent root)
	{
		btnClose = root.GetChild("btnClose").asButton;
		btnUse = root.GetChild("btnUse").asButton;
		btnReset = root.GetChild("btnReset").asButton;
		btnResetPoint = root.GetChild("btnResetPoint").asButton;
		btnGoSkillView = root.GetChild("btnGoSkillView").asButton;
		btnSuggest = root.GetChild("btnSuggest").asButton;
		// tips1 is bound as a button, unlike the tips rich text field bound below.
		tips1 = root.GetChild("tips1").asButton;
		selTitle = root.GetChild("selTitle").asLabel;
		selList = root.GetChild("selList").asList;
		btnSelOptList = root.GetChild("btnSelOptList").asList;
		noneAttr = root.GetChild("noneAttr").asList;
		factionAttr = root.GetChild("factionAttr").asList;
		tips = root.GetChild("tips").asRichTextField;
		num = root.GetChild("num").asTextField;
		tipsReset = root.GetChild("tipsReset").asTextField;
	}
}
