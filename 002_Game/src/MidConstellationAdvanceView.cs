/*
 * Resolves two controllers and twenty-five named children of a FairyGUI component into typed
 * public fields when it is built. Other code then sets text, lists and controller pages through
 * these references, and the class adds no logic of its own.
 */
using FairyGUI;

public class MidConstellationAdvanceView
{
	/// <summary>
	/// GetController returns null for an unknown name instead of throwing, so a misspelt controller
	/// shows up only later, when code calls selectedIndex or a similar member on the null field.
	/// </summary>
	public Controller ctShow;
	public Controller ctNextProp;
	public GLabel comBg;
	public GComponent StarsComs;
	public GButton btnAttrPre;
	public GButton btnAdvance;
	public GLabel comScrollingLabLevel;
	public GButton previewBtn;
	public GButton btnFlow;
	public GComponent attrTip;
	public GButton closeSelect;
	/// <summary>
	/// maskBtn is held as a GGraph, not a GButton, so any click handling on it has to be attached
	/// through GObject events.
	/// </summary>
	public GGraph maskBtn;
	public GGroup nextTipGroup;
	public GList listConstellation;
	public GList listConsume;
	public GList listCurAttr;
	public GList listNextAttr;
	public GLoader starbg;
	public GTextField labTitle;
	public GTextField labStage;
	public GTextField labAttrPre;
	public GTextField labBuff;
	public GTextField labConsume;
	public GTextField labName;
	public GTextField labAttr;
	public GTextField labState;
	public GTextField labNextTip;
	/// <summary>
	/// Only the children named below are fetched; any other child of root has to be looked up
	/// through root itself.
	/// </summary>
	public MidConstellationAdvanceView(GComponent root)
	{
		ctShow = root.GetController("ctShow");
		ctNextProp = root.GetController("ctNextProp");
		comBg = root.GetChild("comBg").asLabel;
		StarsComs = root.GetChild("StarsComs").asCom;
		btnAttrPre = root.GetChild("btnAttrPre").asButton;
		btnAdvance = root.GetChild("btnAdvance").asButton;
		// A child that is really a GButton fails this asLabel cast and leaves the field null,
		// because GButton and GLabel both derive from GComponent but not from each other.
		comScrollingLabLevel = root.GetChild("comScrollingLabLevel").asLabel;
		previewBtn = root.GetChild("previewBtn").asButton;
		btnFlow = root.GetChild("btnFlow").asButton;
		attrTip = root.GetChild("attrTip").asCom;
		closeSelect = root.GetChild("closeSelect").asButton;
		maskBtn = root.GetChild("maskBtn").asGraph;
		nextTipGroup = root.GetChild("nextTipGroup").asGroup;
		listConstellation = root.GetChild("listConstellation").asList;
		listConsume = root.GetChild("listConsume").asList;
		listCurAttr = root.GetChild("listCurAttr").asList;
		listNextAttr = root.GetChild("listNextAttr").asList;
		starbg = root.GetChild("starbg").asLoader;
		labTitle = root.GetChild("labTitle").asTextField;
		labStage = root.GetChild("labStage").asTextField;
		labAttrPre = root.GetChild("labAttrPre").asTextField;
		labBuff = root.GetChild("labBuff").asTextField;
		labConsume = root.GetChild("labConsume").asTextField;
		labName = root.GetChild("labName").asTextField;
		labAttr = root.GetChild("labAttr").asTextField;
		labState = root.GetChild("labState").asTextField;
		labNextTip = root.GetChild("labNextTip").asTextField;
	}
}
