using FairyGUI;

/// <summary>
/// Binds the children SelectRoleView reads, by their names in its FairyGUI component.
/// </summary>
public class MidSelectRoleView
{
	public Controller ctSelect;
	public GButton btnEnter;
	public GButton btnDelete;
	public GButton btnRecover;
	public GButton btnBack;
	public GList listRoleName;
	public GList listRole;
	public MidSelectRoleView(GComponent root)
	{
		ctSelect = root.GetController("ctSelect");
		btnEnter = root.GetChild("btnEnter").asButton;
		btnDelete = root.GetChild("btnDelete").asButton;
		btnRecover = root.GetChild("btnRecover").asButton;
		btnBack = root.GetChild("btnBack").asButton;
		listRoleName = root.GetChild("listRoleName").asList;
		listRole = root.GetChild("listRole").asList;
	}
}
