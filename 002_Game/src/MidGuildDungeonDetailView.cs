/*
 * Resolves a dungeon detail component's controller and children into typed fields in one
 * constructor pass. Callers then read or set these fields, and the class keeps no state beyond the
 * references.
 */
using FairyGUI;

public class MidGuildDungeonDetailView
{
	/// <summary>
	/// GetController returns null rather than throwing when root has no controller of that name, so
	/// a wrong name only shows up where ctType is used.
	/// </summary>
	public Controller ctType;
	public GButton btnClose;
	public GLabel rewardGuild;
	public GLabel rewardPersonal;
	/// <summary>
	/// labCost is a GLabel here rather than a text field, so it exposes label members such as its
	/// icon as well as its text.
	/// </summary>
	public GLabel labCost;
	public GButton btnEnter;
	public GComponent comRank;
	public GButton btnHelp;
	public GList tablist;
	public GLoader imgBg;
	public GLoader imgBannerBg;
	public GTextField txtTitle;
	public GTextField txtDes;
	public GTextField txtTime;
	public GTextField txtPrepareTime;
	public GTextField txtCp;
	public GTextField txtRecommend;
	public GTextField txtLevel;
	public GTextField txtCount;
	public GTextField txtTip;

	
	public MidGuildDungeonDetailView(GComponent root)
	{
		ctType = root.GetController("ctType");
		btnClose = root.GetChild("btnClose").asButton;
		rewardGuild = root.GetChild("rewardGuild").asLabel;
		rewardPersonal = root.GetChild("rewardPersonal").asLabel;
		labCost = root.GetChild("labCost").asLabel;
		btnEnter = root.GetChild("btnEnter").asButton;
		comRank = root.GetChild("comRank").asCom;
		btnHelp = root.GetChild("btnHelp").asButton;
		tablist = root.GetChild("tablist").asList;
		imgBg = root.GetChild("imgBg").asLoader;
		imgBannerBg = root.GetChild("imgBannerBg").asLoader;
		txtTitle = root.GetChild("txtTitle").asTextField;
		txtDes = root.GetChild("txtDes").asTextField;
		txtTime = root.GetChild("txtTime").asTextField;
		txtPrepareTime = root.GetChild("txtPrepareTime").asTextField;
		txtCp = root.GetChild("txtCp").asTextField;
		txtRecommend = root.GetChild("txtRecommend").asTextField;
		txtLevel = root.GetChild("txtLevel").asTextField;
		txtCount = root.GetChild("txtCount").asTextField;
		txtTip = root.GetChild("txtTip").asTextField;
	}
}
