/*
 * Binds two controllers and fifteen children in the constructor. Controllers come from
 * GetController, which yields null when the name is absent. Children come from GetChild plus a
 * cast, which throws on an absent name and yields null on a type mismatch.
 */
using FairyGUI;

/// <summary>
/// Binds the children SeasonMilitaryRankSubView reads, by their names in its FairyGUI component.
/// </summary>
public class MidSeasonMilitaryRankSubView
{
	public Controller ctIsMaxLevel;
	public Controller ctReward;
	public GButton btnGet;
	public GButton btnCapTips;
	public GComponent curLevel;
	public GComponent nextLevel;
	public GList gradeList;
	public GList listGetWay;
	public GList listDailyReward;
	public GLoader buffIcon;
	public GProgressBar barProgress;
	public GTextField txtScore;
	public GTextField txtMaxLv;
	public GTextField txtBuffName;
	public GTextField txtDes1;
	public GTextField txtDes2;
	public GTextField dailyLimit;
	public MidSeasonMilitaryRankSubView(GComponent root)
	{
		// ctIsMaxLevel and ctReward belong to root, so they are fetched directly rather than
		// through a child.
		ctIsMaxLevel = root.GetController("ctIsMaxLevel");
		ctReward = root.GetController("ctReward");
		btnGet = root.GetChild("btnGet").asButton;
		btnCapTips = root.GetChild("btnCapTips").asButton;
		// curLevel and nextLevel are kept as plain components; any component child satisfies the
		// cast.
		curLevel = root.GetChild("curLevel").asCom;
		nextLevel = root.GetChild("nextLevel").asCom;
		gradeList = root.GetChild("gradeList").asList;
		listGetWay = root.GetChild("listGetWay").asList;
		listDailyReward = root.GetChild("listDailyReward").asList;
		buffIcon = root.GetChild("buffIcon").asLoader;
		// barProgress must be a progress bar for asProgress to return it.
		barProgress = root.GetChild("barProgress").asProgress;
		txtScore = root.GetChild("txtScore").asTextField;
		txtMaxLv = root.GetChild("txtMaxLv").asTextField;
		txtBuffName = root.GetChild("txtBuffName").asTextField;
		txtDes1 = root.GetChild("txtDes1").asTextField;
		txtDes2 = root.GetChild("txtDes2").asTextField;
		dailyLimit = root.GetChild("dailyLimit").asTextField;
	}
}
