/*
 * Binds six controllers and fifty-six named children of a FairyGUI component to typed public
 * fields in a single constructor, so callers can reach each part without looking it up by name.
 * Callers switch views through the controllers and fill the lists and text fields directly. The
 * class keeps no state beyond these references and has no logic of its own. All lookups run in the
 * constructor, so if any name or type in the package changes, building this class either throws or
 * leaves a field null.
 */
using FairyGUI;

public class MidDungeonDetail
{
	/// <summary>
	/// The six GetController calls return null, not an exception, for names that are missing, so a
	/// bad controller name only fails when that field is first used.
	/// </summary>
	public Controller ctAutoMatch;
	public Controller cDungeonType;
	public Controller cRewardMonster;
	public Controller cDungeonRewardType;
	public Controller cDailyDungeonType;
	public Controller cIsCanEnter;
	public GComponent btnGroup;
	public GButton btnMatch;
	public GButton btnCancelMatch;
	public GButton btnRecruit;
	public GButton btnEnter;
	public GButton btnPass;
	public GComponent refreshTime;
	public GButton btnClose;
	public GButton previewBtn;
	public GComponent attrPanel;
	public GButton btnTip;
	public GButton btnTagNormalDungeon;
	public GButton btnTagEliteDungeon;
	/// <summary>
	/// These GGroup fields let callers show or hide a whole block; setting visible on a group
	/// carries over to its members.
	/// </summary>
	public GGroup RIGHTTOP;
	public GGroup JOB;
	public GGroup TitleGroup;
	public GGroup Card;
	public GGroup stars;
	public GGroup EQUIP;
	public GGroup REWARDCOUNT;
	public GGroup REWARDDETAIL;
	public GGroup PLAYERCOUNT;
	public GGroup MAIN;
	public GGroup btnTagGroup;
	public GImage panelbg;
	/// <summary>
	/// btnAddCount is bound as a GImage, so button members like selected or title are not available
	/// on it.
	/// </summary>
	public GImage btnAddCount;
	public GList listDailyDungeons;
	public GList listDungeons;
	public GList listJobs;
	public GList listRecommendCard;
	public GList starsList;
	public GList listRewards;
	public GList listMonsters;
	public GLoader bg;
	public GRichTextField txtDes;
	public GRichTextField txtEliteDes;
	public GTextField txtName;
	public GTextField lblJob;
	public GTextField textAdviceLevel;
	public GTextField lblEquip;
	public GTextField lblRecommend;
	public GTextField txtRecommend;
	public GTextField lblMine;
	public GTextField txtMine;
	public GTextField lblRewardCount;
	public GTextField txtDes_2;
	public GTextField txtRewardCount;
	public GTextField textStarTitle;
	public GTextField txtTeamRewardCount;
	public GTextField txtEliteCount;
	public GTextField txtPlayerCount;
	public GTextField txtCanRefreshTime;
	public GTextField txtCanPass;
	public GTextField txtCanRefreshTime_2;
	public GTextField txtCanPass_2;
	public GTextField txtEliteCanEnterDes;
	/// <summary>
	/// The calls are independent and have no effect on root beyond reading it, so reordering them
	/// is harmless. Each GetChild returns the first child with that name, so a duplicate name in
	/// the package binds only one of the duplicates.
	/// </summary>
	public MidDungeonDetail(GComponent root)
	{
		ctAutoMatch = root.GetController("ctAutoMatch");
		cDungeonType = root.GetController("cDungeonType");
		cRewardMonster = root.GetController("cRewardMonster");
		cDungeonRewardType = root.GetController("cDungeonRewardType");
		cDailyDungeonType = root.GetController("cDailyDungeonType");
		cIsCanEnter = root.GetController("cIsCanEnter");
		btnGroup = root.GetChild("btnGroup").asCom;
		btnMatch = root.GetChild("btnMatch").asButton;
		btnCancelMatch = root.GetChild("btnCancelMatch").asButton;
		btnRecruit = root.GetChild("btnRecruit").asButton;
		btnEnter = root.GetChild("btnEnter").asButton;
		btnPass = root.GetChild("btnPass").asButton;
		refreshTime = root.GetChild("refreshTime").asCom;
		btnClose = root.GetChild("btnClose").asButton;
		previewBtn = root.GetChild("previewBtn").asButton;
		attrPanel = root.GetChild("attrPanel").asCom;
		btnTip = root.GetChild("btnTip").asButton;
		btnTagNormalDungeon = root.GetChild("btnTagNormalDungeon").asButton;
		btnTagEliteDungeon = root.GetChild("btnTagEliteDungeon").asButton;
		RIGHTTOP = root.GetChild("RIGHTTOP").asGroup;
		JOB = root.GetChild("JOB").asGroup;
		TitleGroup = root.GetChild("TitleGroup").asGroup;
		Card = root.GetChild("Card").asGroup;
		stars = root.GetChild("stars").asGroup;
		EQUIP = root.GetChild("EQUIP").asGroup;
		REWARDCOUNT = root.GetChild("REWARDCOUNT").asGroup;
		REWARDDETAIL = root.GetChild("REWARDDETAIL").asGroup;
		PLAYERCOUNT = root.GetChild("PLAYERCOUNT").asGroup;
		MAIN = root.GetChild("MAIN").asGroup;
		btnTagGroup = root.GetChild("btnTagGroup").asGroup;
		panelbg = root.GetChild("panelbg").asImage;
		btnAddCount = root.GetChild("btnAddCount").asImage;
		listDailyDungeons = root.GetChild("listDailyDungeons").asList;
		listDungeons = root.GetChild("listDungeons").asList;
		listJobs = root.GetChild("listJobs").asList;
		listRecommendCard = root.GetChild("listRecommendCard").asList;
		starsList = root.GetChild("starsList").asList;
		listRewards = root.GetChild("listRewards").asList;
		listMonsters = root.GetChild("listMonsters").asList;
		bg = root.GetChild("bg").asLoader;
		// GRichTextField derives from GTextField, so asTextField would also accept these two
		// children; asRichTextField, in contrast, rejects a plain GTextField and leaves the field
		// null.
		txtDes = root.GetChild("txtDes").asRichTextField;
		txtEliteDes = root.GetChild("txtEliteDes").asRichTextField;
		txtName = root.GetChild("txtName").asTextField;
		lblJob = root.GetChild("lblJob").asTextField;
		textAdviceLevel = root.GetChild("textAdviceLevel").asTextField;
		lblEquip = root.GetChild("lblEquip").asTextField;
		lblRecommend = root.GetChild("lblRecommend").asTextField;
		txtRecommend = root.GetChild("txtRecommend").asTextField;
		lblMine = root.GetChild("lblMine").asTextField;
		txtMine = root.GetChild("txtMine").asTextField;
		lblRewardCount = root.GetChild("lblRewardCount").asTextField;
		txtDes_2 = root.GetChild("txtDes_2").asTextField;
		txtRewardCount = root.GetChild("txtRewardCount").asTextField;
		textStarTitle = root.GetChild("textStarTitle").asTextField;
		txtTeamRewardCount = root.GetChild("txtTeamRewardCount").asTextField;
		txtEliteCount = root.GetChild("txtEliteCount").asTextField;
		txtPlayerCount = root.GetChild("txtPlayerCount").asTextField;
		txtCanRefreshTime = root.GetChild("txtCanRefreshTime").asTextField;
		txtCanPass = root.GetChild("txtCanPass").asTextField;
		// The "_2" fields are separate children from txtCanRefreshTime and txtCanPass, so code
		// updating one must update its pair if both are shown.
		txtCanRefreshTime_2 = root.GetChild("txtCanRefreshTime_2").asTextField;
		txtCanPass_2 = root.GetChild("txtCanPass_2").asTextField;
		txtEliteCanEnterDes = root.GetChild("txtEliteCanEnterDes").asTextField;
	}
}
