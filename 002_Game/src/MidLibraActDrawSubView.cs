/*
 * Binds a draw sub-view's ctShowTime controller, its buttons, two cost labels, a base reward
 * component, a graph, reward and record lists and several text fields, all resolved by name in one
 * constructor.
 */
using FairyGUI;

public class MidLibraActDrawSubView
{
	public Controller ctShowTime;
	public GButton btnBuy1;
	public GButton btnBuy2;
	public GComponent comBaseReward;
	public GButton btnDetail;
	public GButton btnSkip;
	public GButton btnAutoBuy;
	/// <summary>
	/// labCost1 and labCost2 are GLabels, unlike labLimit, which is a plain text field.
	/// </summary>
	public GLabel labCost1;
	public GLabel labCost2;
	public GButton btnRate;
	/// <summary>
	/// graphLibra is taken with asGraph, so the child must be a GGraph or the field is null.
	/// </summary>
	public GGraph graphLibra;
	public GList listReward;
	public GList listRecord;
	public GTextField txtGodProg;
	public GTextField txtGodTime;
	public GTextField labLimit;
	public GTextField txtRewardRate;
	public GTextField txtRewardCount;

	
	/// <summary>
	/// The controller is looked up first, then the children in field order. The first absent child
	/// name throws.
	/// </summary>
	public MidLibraActDrawSubView(GComponent root)
	{
		ctShowTime = root.GetController("ctShowTime");
		btnBuy1 = root.GetChild("btnBuy1").asButton;
		btnBuy2 = root.GetChild("btnBuy2").asButton;
		comBaseReward = root.GetChild("comBaseReward").asCom;
		btnDetail = root.GetChild("btnDetail").asButton;
		btnSkip = root.GetChild("btnSkip").asButton;
		btnAutoBuy = root.GetChild("btnAutoBuy").asButton;
		labCost1 = root.GetChild("labCost1").asLabel;
		labCost2 = root.GetChild("labCost2").asLabel;
		btnRate = root.GetChild("btnRate").asButton;
		graphLibra = root.GetChild("graphLibra").asGraph;
		listReward = root.GetChild("listReward").asList;
		listRecord = root.GetChild("listRecord").asList;
		txtGodProg = root.GetChild("txtGodProg").asTextField;
		txtGodTime = root.GetChild("txtGodTime").asTextField;
		labLimit = root.GetChild("labLimit").asTextField;
		txtRewardRate = root.GetChild("txtRewardRate").asTextField;
		txtRewardCount = root.GetChild("txtRewardCount").asTextField;
	}
}
