/*
 * Binds the named children of a guild-creation component to typed public fields once, at
 * construction, so panel code can reach them without repeated lookups.
 */
using FairyGUI;

public class MidGuildCreateView
{
	public GComponent viewFlag;
	public GButton btnCreate;
	public GLabel titleEdit;
	public GList listColor;
	public GList listFalg;
	public GLoader imgBg;
	public GLoader itemIcon;
	public GTextField labFalgName;
	public GTextInput inputName;
	public GTextField labCost;
	public GTextField labNotice;
	public GTextField txtCostItem;

	
	/// <summary>
	/// Each lookup goes by exact child name. A name missing from root makes GetChild return null
	/// and the cast then throws, while a child of another type leaves the field null.
	/// </summary>
	public MidGuildCreateView(GComponent root)
	{
		viewFlag = root.GetChild("viewFlag").asCom;
		btnCreate = root.GetChild("btnCreate").asButton;
		titleEdit = root.GetChild("titleEdit").asLabel;
		listColor = root.GetChild("listColor").asList;
		listFalg = root.GetChild("listFalg").asList;
		imgBg = root.GetChild("imgBg").asLoader;
		itemIcon = root.GetChild("itemIcon").asLoader;
		labFalgName = root.GetChild("labFalgName").asTextField;
		inputName = root.GetChild("inputName").asTextInput;
		labCost = root.GetChild("labCost").asTextField;
		labNotice = root.GetChild("labNotice").asTextField;
		txtCostItem = root.GetChild("txtCostItem").asTextField;
	}
}
