/*
 * Exposes a guild join view's cUi controller, buttons, check component, info list and name input
 * as fields resolved by child name.
 */
using FairyGUI;

public class MidGuildJoinView
{
	public Controller cUi;
	public GComponent viewInfo;
	public GButton checkFull;
	public GButton btnUpdate;
	public GButton btnQuickJoin;
	public GButton btnFind;
	/// <summary>
	/// viewFind and checkFull are both cast to GButton, so each child must be a button component or
	/// the field stays null.
	/// </summary>
	public GButton viewFind;
	public GComponent comCheck;
	public GList listInfo;
	public GTextInput inputGuildName;

	
	public MidGuildJoinView(GComponent root)
	{
		cUi = root.GetController("cUi");
		viewInfo = root.GetChild("viewInfo").asCom;
		checkFull = root.GetChild("checkFull").asButton;
		btnUpdate = root.GetChild("btnUpdate").asButton;
		btnQuickJoin = root.GetChild("btnQuickJoin").asButton;
		btnFind = root.GetChild("btnFind").asButton;
		viewFind = root.GetChild("viewFind").asButton;
		comCheck = root.GetChild("comCheck").asCom;
		listInfo = root.GetChild("listInfo").asList;
		inputGuildName = root.GetChild("inputGuildName").asTextInput;
	}
}
