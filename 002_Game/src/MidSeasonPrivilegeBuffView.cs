using FairyGUI;

/// <summary>
/// Binds the children SeasonPrivilegeBuffView reads, by their names in its FairyGUI component.
/// </summary>
public class MidSeasonPrivilegeBuffView
{
	public GButton btnClose;
	public GComponent buffItem;
	public MidSeasonPrivilegeBuffView(GComponent root)
	{
		btnClose = root.GetChild("btnClose").asButton;
		buffItem = root.GetChild("buffItem").asCom;
	}
}
