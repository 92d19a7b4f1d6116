/*
 * Binds a guild rename view's background label, viewFlag component, confirm button, listColor and
 * listFalg lists, two loaders, name input and cost text from root.
 */
using FairyGUI;

public class MidGuildRenameView
{
	public GLabel comBg;
	public GComponent viewFlag;
	public GButton btnConfirm;
	public GList listColor;
	public GList listFalg;
	public GLoader imgBg;
	public GLoader itemIcon;
	public GTextField labFalgName;
	public GTextInput inputName;
	public GTextField txtCostItem;

	
	/// <summary>
	/// Uses the same lookups as the create view, minus its cost and notice fields, and with
	/// btnConfirm in place of btnCreate.
	/// </summary>
	public MidGuildRenameView(GComponent root)
	{
		comBg = root.GetChild("comBg").asLabel;
		viewFlag = root.GetChild("viewFlag").asCom;
		btnConfirm = root.GetChild("btnConfirm").asButton;
		listColor = root.GetChild("listColor").asList;
		listFalg = root.GetChild("listFalg").asList;
		imgBg = root.GetChild("imgBg").asLoader;
		itemIcon = root.GetChild("itemIcon").asLoader;
		labFalgName = root.GetChild("labFalgName").asTextField;
		inputName = root.GetChild("inputName").asTextInput;
		txtCostItem = root.GetChild("txtCostItem").asTextField;
	}
}
