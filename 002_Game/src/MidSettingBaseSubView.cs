/*
 * Binds twenty-two children in the constructor by exact name, with no controllers. GetChild
 * returns null for an unknown name, so reading the cast then throws and stops construction. A
 * child of another type gives a null field. Every field is public and set only here.
 */
using FairyGUI;

/// <summary>
/// Binds the children SettingBaseSubView reads, by their names in its FairyGUI component.
/// </summary>
public class MidSettingBaseSubView
{
	public GButton btnUserAgreement;
	public GButton btnPrivacyPolicy;
	public GButton btnCopy;
	public GComponent labLockJoystick;
	public GComponent labAutoRide;
	public GComponent labDgPrepare;
	public GComponent labTeamCalled;
	public GComponent labOpenShake;
	public GComponent labAutoAcceptTeamInvit;
	public GComponent labSwitchTarget;
	public GComponent labShowHelm;
	public GComponent labEquipTipsPoup;
	public GComponent labShowTitle;
	public GGroup groupMergeServer;
	public GList leftBtnList;
	public GLoader icon;
	public GLoader jobIcon;
	public GTextField name;
	public GTextField level;
	public GTextField server;
	public GTextField uid;
	public GTextField hfServer;
	public MidSettingBaseSubView(GComponent root)
	{
		btnUserAgreement = root.GetChild("btnUserAgreement").asButton;
		btnPrivacyPolicy = root.GetChild("btnPrivacyPolicy").asButton;
		btnCopy = root.GetChild("btnCopy").asButton;
		// The lab fields are cast as plain components, so any component child with these names
		// fits.
		labLockJoystick = root.GetChild("labLockJoystick").asCom;
		labAutoRide = root.GetChild("labAutoRide").asCom;
		labDgPrepare = root.GetChild("labDgPrepare").asCom;
		labTeamCalled = root.GetChild("labTeamCalled").asCom;
		labOpenShake = root.GetChild("labOpenShake").asCom;
		labAutoAcceptTeamInvit = root.GetChild("labAutoAcceptTeamInvit").asCom;
		labSwitchTarget = root.GetChild("labSwitchTarget").asCom;
		labShowHelm = root.GetChild("labShowHelm").asCom;
		labEquipTipsPoup = root.GetChild("labEquipTipsPoup").asCom;
		labShowTitle = root.GetChild("labShowTitle").asCom;
		// groupMergeServer must be a GGroup for asGroup to return it.
		groupMergeServer = root.GetChild("groupMergeServer").asGroup;
		leftBtnList = root.GetChild("leftBtnList").asList;
		icon = root.GetChild("icon").asLoader;
		jobIcon = root.GetChild("jobIcon").asLoader;
		// name is a field of this class holding the child found under the name name.
		name = root.GetChild("name").asTextField;
		level = root.GetChild("level").asTextField;
		server = root.GetChild("server").asTextField;
		uid = root.GetChild("uid").asTextField;
		hfServer = root.GetChild("hfServer").asTextField;
	}
}
