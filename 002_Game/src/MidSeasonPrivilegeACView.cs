/*
 * Binds two controllers of root and eight children in the constructor. A missing child name
 * throws, while a missing controller only leaves its field null.
 */
using FairyGUI;

/// <summary>
/// Binds the children SeasonPrivilegeACView reads, by their names in its FairyGUI component.
/// </summary>
public class MidSeasonPrivilegeACView
{
	public Controller ctState;
	public Controller ctActive;
	public GButton btnConfirm;
	public GButton btnSelect;
	public GButton btnChnage;
	public GButton btnTip;
	public GComponent comBg;
	public GComponent comCurItem;
	public GList listItem;
	public GTextField txtTime;
	public MidSeasonPrivilegeACView(GComponent root)
	{
		ctState = root.GetController("ctState");
		ctActive = root.GetController("ctActive");
		btnConfirm = root.GetChild("btnConfirm").asButton;
		btnSelect = root.GetChild("btnSelect").asButton;
		// btnChnage is looked up under exactly that spelling, so the child in the component must
		// be named the same.
		btnChnage = root.GetChild("btnChnage").asButton;
		btnTip = root.GetChild("btnTip").asButton;
		comBg = root.GetChild("comBg").asCom;
		comCurItem = root.GetChild("comCurItem").asCom;
		listItem = root.GetChild("listItem").asList;
		txtTime = root.GetChild("txtTime").asTextField;
	}
}
