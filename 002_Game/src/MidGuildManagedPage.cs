/*
 * Holds a guild management page's two controllers, three sub-page components and three tag
 * buttons, each bound once from root.
 */
using FairyGUI;

public class MidGuildManagedPage
{
	public Controller GuildManageIndex;
	public Controller ctTabShow;
	public GComponent EnterConformPage;
	public GComponent ChangeJobPage;
	public GComponent ModifyPermissionPage;
	public GButton btnTag1;
	public GButton btnTag2;
	public GButton btnTag3;

	
	public MidGuildManagedPage(GComponent root)
	{
		GuildManageIndex = root.GetController("GuildManageIndex");
		ctTabShow = root.GetController("ctTabShow");
		// The this. qualifier changes nothing here. These fields are set the same way as the
		// others.
		this.EnterConformPage = root.GetChild("EnterConformPage").asCom;
		this.ChangeJobPage = root.GetChild("ChangeJobPage").asCom;
		this.ModifyPermissionPage = root.GetChild("ModifyPermissionPage").asCom;
		btnTag1 = root.GetChild("btnTag1").asButton;
		btnTag2 = root.GetChild("btnTag2").asButton;
		btnTag3 = root.GetChild("btnTag3").asButton;
	}
}
