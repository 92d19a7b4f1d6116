/*
 * Gathers one controller, one transition and twenty-two named children of the given root into
 * public fields in a single constructor pass. The class only holds these references and leaves all
 * behavior to its caller.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidTotoroTreasuryView
{
	public Controller openCtrl;
	public Transition t0;
	public GButton btnNext;
	public GButton btnPrev;
	public GButton btnClose;
	public GButton btnOpenTen;
	public GButton btnOpen;
	public GButton btnHelp;
	public GButton btnFastShopping;
	public GButton btnJump;
	public GProgressBar prog;
	public GLabel OneCost;
	public GLabel TenCost;
	public GComponent moneyBar;
	public GComponent buyTip;
	public GGraph openModel;
	public GGraph upModel;
	public GGroup groupNextTip;
	public GList list;
	public GLoader boxIocn;
	public GTextField lblTime;
	public GTextField boxName;
	public GTextField lblProgress;
	public GTextField txtTip;
	public MidTotoroTreasuryView( GComponent root)
	{
		openCtrl = root.GetController("openCtrl");
		// t0 is fetched but not played here; playing it is left to the caller.
		t0 = root.GetTransition("t0");
		btnNext = root.GetChild("btnNext").asButton;
		btnPrev = root.GetChild("btnPrev").asButton;
		btnClose = root.GetChild("btnClose").asButton;
		btnOpenTen = root.GetChild("btnOpenTen").asButton;
		btnOpen = root.GetChild("btnOpen").asButton;
		btnHelp = root.GetChild("btnHelp").asButton;
		btnFastShopping = root.GetChild("btnFastShopping").asButton;
		btnJump = root.GetChild("btnJump").asButton;
		// prog is cast to GProgressBar, so callers set its value and maximum through that type
		// rather than through a text field.
		prog = root.GetChild("prog").asProgress;
		OneCost = root.GetChild("OneCost").asLabel;
		TenCost = root.GetChild("TenCost").asLabel;
		moneyBar = root.GetChild("moneyBar").asCom;
		buyTip = root.GetChild("buyTip").asCom;
		// openModel and upModel are GGraph children that a caller can attach other display content
		// to, which this class itself never does.
		openModel = root.GetChild("openModel").asGraph;
		upModel = root.GetChild("upModel").asGraph;
		groupNextTip = root.GetChild("groupNextTip").asGroup;
		list = root.GetChild("list").asList;
		boxIocn = root.GetChild("boxIocn").asLoader;
		lblTime = root.GetChild("lblTime").asTextField;
		boxName = root.GetChild("boxName").asTextField;
		lblProgress = root.GetChild("lblProgress").asTextField;
		txtTip = root.GetChild("txtTip").asTextField;
	}
}
