/*
 * Resolves the older add-attribute window's buttons, lists, project component and count text from
 * a FairyGUI component by name, once at construction.
 */
using FairyGUI;

/// <summary>
/// Binds the children SkillAddAttrOldView reads, by their names in its FairyGUI component.
/// </summary>
public class MidSkillAddAttrOldView
{
	public GButton btnClose;
	public GButton btnUse;
	public GButton btnReset;
	public GComponent attrProject;
	public GList attrDefaultList;
	public GList noneAttr;
	public GList factionAttr;
	public GTextField num;
	/// <summary>
	/// Names are looked up among root's direct children only, so each child must sit directly in
	/// this component.
	/// </summary>
	public MidSkillAddAttrOldView(GComponent root)
	{
		btnClose = root.GetChild("btnClose").asButton;
		btnUse = root.GetChild("btnUse").asButton;
		btnReset = root.GetChild("btnReset").asButton;
		attrProject = root.GetChild("attrProject").asCom;
		attrDefaultList = root.GetChild("attrDefaultList").asList;
		noneAttr = root.GetChild("noneAttr").asList;
		factionAttr = root.GetChild("factionAttr").asList;
		num = root.GetChild("num").asTextField;
	}
}
