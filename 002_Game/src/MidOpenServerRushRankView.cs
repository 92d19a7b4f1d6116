/*
 * Resolves the rank window's controller, buttons, display components, a touch graph, three lists,
 * four loaders and several text fields by exact name from a FairyGUI root. Every lookup runs once,
 * in the constructor, and reads only the root, so the assignment order carries no dependency. The
 * class holds only these references; other code fills and drives them.
 */
using FairyGUI;

/// <summary>
/// MidOpenServerRushRankView
/// </summary>
public class MidOpenServerRushRankView
{
	/// <summary>
	/// ctMyRank is read with GetController, not GetChild.
	/// </summary>
	public Controller ctMyRank;
	public GButton btnClose;
	public GButton btnGo1;
	public GButton btnGo2;
	/// <summary>
	/// model, rewardItem, displayPet and displayTile are all typed as plain GComponent.
	/// </summary>
	public GComponent model;
	public GComponent rewardItem;
	public GComponent displayPet;
	public GComponent displayTile;
	public GButton btnHelp;
	/// <summary>
	/// modelTouch is a GGraph, a shape or placeholder object kept separate from the model
	/// component.
	/// </summary>
	public GGraph modelTouch;
	/// <summary>
	/// rankList, listRankType and myReward are three separate GList children.
	/// </summary>
	public GList rankList;
	public GList listRankType;
	public GList myReward;
	/// <summary>
	/// Four GLoader fields, each found by its own name.
	/// </summary>
	public GLoader imgBg;
	public GLoader banner;
	public GLoader iconMyJob;
	public GLoader myRankIcon;
	/// <summary>
	/// txtScoreTitle is the only rich text field; the rest are plain GTextField.
	/// </summary>
	public GRichTextField txtScoreTitle;
	public GTextField myRank;
	public GTextField txtMyScore;
	public GTextField condition;
	public GTextField timeLable;
	public GTextField txtMyName;
	public MidOpenServerRushRankView(GComponent root)
	{
		ctMyRank = root.GetController("ctMyRank");
		btnClose = root.GetChild("btnClose").asButton;
		btnGo1 = root.GetChild("btnGo1").asButton;
		btnGo2 = root.GetChild("btnGo2").asButton;
		model = root.GetChild("model").asCom;
		rewardItem = root.GetChild("rewardItem").asCom;
		displayPet = root.GetChild("displayPet").asCom;
		displayTile = root.GetChild("displayTile").asCom;
		btnHelp = root.GetChild("btnHelp").asButton;
		modelTouch = root.GetChild("modelTouch").asGraph;
		rankList = root.GetChild("rankList").asList;
		listRankType = root.GetChild("listRankType").asList;
		myReward = root.GetChild("myReward").asList;
		imgBg = root.GetChild("imgBg").asLoader;
		banner = root.GetChild("banner").asLoader;
		iconMyJob = root.GetChild("iconMyJob").asLoader;
		myRankIcon = root.GetChild("myRankIcon").asLoader;
		txtScoreTitle = root.GetChild("txtScoreTitle").asRichTextField;
		myRank = root.GetChild("myRank").asTextField;
		txtMyScore = root.GetChild("txtMyScore").asTextField;
		condition = root.GetChild("condition").asTextField;
		timeLable = root.GetChild("timeLable").asTextField;
		txtMyName = root.GetChild("txtMyName").asTextField;
	}
}
