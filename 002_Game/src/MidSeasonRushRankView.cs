/*
 * Binds one controller and twenty-one children in the constructor, each by its exact name.
 * GetController gives null for an absent name. GetChild gives null as well, and reading the cast
 * on that null throws, so a renamed child stops the constructor. A child of an unexpected type is
 * stored as null.
 */
using FairyGUI;

/// <summary>
/// Binds the children SeasonRushRankView reads, by their names in its FairyGUI component.
/// </summary>
public class MidSeasonRushRankView
{
	public Controller ctMyRank;
	public GButton btnClose;
	public GButton btnGo1;
	public GButton btnGo2;
	public GButton btnHelp;
	public GComponent model;
	public GComponent displayPet;
	public GComponent rewardItem;
	public GComponent displayTile;
	public GGraph modelTouch;
	public GList rankList;
	public GList listRankType;
	public GList myReward;
	public GLoader imgBg;
	public GLoader banner;
	public GLoader iconMyJob;
	public GTextField txtScoreTitle;
	public GTextField condition;
	public GTextField myRank;
	public GTextField txtMyScore;
	public GTextField txtMyName;
	public GTextField timeLable;
	public MidSeasonRushRankView(GComponent root)
	{
		ctMyRank = root.GetController("ctMyRank");
		btnClose = root.GetChild("btnClose").asButton;
		btnGo1 = root.GetChild("btnGo1").asButton;
		btnGo2 = root.GetChild("btnGo2").asButton;
		btnHelp = root.GetChild("btnHelp").asButton;
		// model, displayPet, rewardItem and displayTile are all kept as plain components, so any
		// component child satisfies the cast.
		model = root.GetChild("model").asCom;
		displayPet = root.GetChild("displayPet").asCom;
		rewardItem = root.GetChild("rewardItem").asCom;
		displayTile = root.GetChild("displayTile").asCom;
		// modelTouch is cast as a GGraph, so the child must be a graph.
		modelTouch = root.GetChild("modelTouch").asGraph;
		rankList = root.GetChild("rankList").asList;
		listRankType = root.GetChild("listRankType").asList;
		myReward = root.GetChild("myReward").asList;
		imgBg = root.GetChild("imgBg").asLoader;
		banner = root.GetChild("banner").asLoader;
		iconMyJob = root.GetChild("iconMyJob").asLoader;
		txtScoreTitle = root.GetChild("txtScoreTitle").asTextField;
		condition = root.GetChild("condition").asTextField;
		myRank = root.GetChild("myRank").asTextField;
		txtMyScore = root.GetChild("txtMyScore").asTextField;
		txtMyName = root.GetChild("txtMyName").asTextField;
		// timeLable is looked up under that exact spelling.
		timeLable = root.GetChild("timeLable").asTextField;
	}
}
