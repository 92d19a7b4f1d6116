/*
 * Binds a guild list view laid out like the join view, but with a comBg label and without the
 * quick-join button or check component. Every field comes from a named child of root.
 */
using FairyGUI;

public class MidGuildListView
{
	public Controller cUi;
	public GLabel comBg;
	public GComponent viewInfo;
	public GButton checkFull;
	public GButton btnUpdate;
	public GButton btnFind;
	public GButton viewFind;
	public GList listInfo;
	public GTextInput inputGuildName;

	
	public MidGuildListView(GComponent root)
	{
		cUi = root.GetController("cUi");
		comBg = root.GetChild("comBg").asLabel;
		viewInfo = root.GetChild("viewInfo").asCom;
		checkFull = root.GetChild("checkFull").asButton;
		btnUpdate = root.GetChild("btnUpdate").asButton;
		btnFind = root.GetChild("btnFind").asButton;
		viewFind = root.GetChild("viewFind").asButton;
		listInfo = root.GetChild("listInfo").asList;
		inputGuildName = root.GetChild("inputGuildName").asTextInput;
	}
}
