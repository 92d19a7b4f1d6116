/*
 * Binds a guild management panel: a cUi controller, a background label, five page components, five
 * tab buttons and a money bar component, all taken from root by name.
 */
using FairyGUI;

public class MidGuildMembersManagedPanel
{
	public Controller cUi;
	public GLabel viewBg;
	public GComponent GuildInfoPage;
	public GComponent GuildManagedPage;
	public GComponent MembersManagedPage;
	public GComponent GuildBuildPage;
	public GComponent GuildAllianceView;
	/// <summary>
	/// This class only stores the tabs. It attaches no handler and does not switch pages.
	/// </summary>
	public GButton TabInfo;
	public GButton TabMemberInfo;
	public GButton TabManage;
	public GButton TabBuild;
	public GButton TabAlliance;
	public GComponent moneyBar;

	
	/// <summary>
	/// A missing child name throws during construction, while a missing cUi controller only leaves
	/// the field null.
	/// </summary>
	public MidGuildMembersManagedPanel(GComponent root)
	{
		cUi = root.GetController("cUi");
		viewBg = root.GetChild("viewBg").asLabel;
		this.GuildInfoPage = root.GetChild("GuildInfoPage").asCom;
		this.GuildManagedPage = root.GetChild("GuildManagedPage").asCom;
		this.MembersManagedPage = root.GetChild("MembersManagedPage").asCom;
		this.GuildBuildPage = root.GetChild("GuildBuildPage").asCom;
		this.GuildAllianceView = root.GetChild("GuildAllianceView").asCom;
		TabInfo = root.GetChild("TabInfo").asButton;
		TabMemberInfo = root.GetChild("TabMemberInfo").asButton;
		TabManage = root.GetChild("TabManage").asButton;
		TabBuild = root.GetChild("TabBuild").asButton;
		TabAlliance = root.GetChild("TabAlliance").asButton;
		moneyBar = root.GetChild("moneyBar").asCom;
	}
}
