/*
 * Collects a page controller and many named children of a FairyGUI root into public fields during
 * construction. These are buttons, labels, a money bar, a group, four lists, a loader and text
 * fields. The class only looks the parts up and casts them; filling them is left to its callers.
 */
using Proto;
using System.Timers;

using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;



public class MidCandyHouseView
{
	public FairyGUI.Controller page;
	public FairyGUI.GButton btnTips;
	public FairyGUI.GButton btnClose;
	public FairyGUI.GButton btnSign;
	/// <summary>
	/// These five children are cast with asLabel, so each one must be a GLabel.
	/// </summary>
	public FairyGUI.GLabel rechargeCount;
	public FairyGUI.GLabel labTip_1;
	public FairyGUI.GLabel consumeCount;
	public FairyGUI.GLabel hasCount;
	public FairyGUI.GLabel labCount;
	public FairyGUI.GComponent moneybar;
	/// <summary>
	/// tipGroup is a GGroup. A group handles layout and visibility for its members and is not a
	/// container that can be searched with GetChild.
	/// </summary>
	public FairyGUI.GGroup tipGroup;
	public FairyGUI.GList tabList;
	public FairyGUI.GList giftList;
	public FairyGUI.GList shopList;
	public FairyGUI.GList tipList;
	public FairyGUI.GLoader bg;
	public FairyGUI.GRichTextField tip;
	public FairyGUI.GTextField time;
	public FairyGUI.GTextField time2;
	/// <summary>
	/// GetChild searches by name, so a name like bg or time has to be unique among the root's
	/// children or the first match is taken.
	/// </summary>
	public MidCandyHouseView(FairyGUI.GComponent root)
	{
		page = root.GetController("page");
		btnTips = root.GetChild("btnTips").asButton;
		btnClose = root.GetChild("btnClose").asButton;
		btnSign = root.GetChild("btnSign").asButton;
		rechargeCount = root.GetChild("rechargeCount").asLabel;
		labTip_1 = root.GetChild("labTip_1").asLabel;
		consumeCount = root.GetChild("consumeCount").asLabel;
		hasCount = root.GetChild("hasCount").asLabel;
		labCount = root.GetChild("labCount").asLabel;
		moneybar = root.GetChild("moneybar").asCom;
		tipGroup = root.GetChild("tipGroup").asGroup;
		tabList = root.GetChild("tabList").asList;
		giftList = root.GetChild("giftList").asList;
		shopList = root.GetChild("shopList").asList;
		tipList = root.GetChild("tipList").asList;
		bg = root.GetChild("bg").asLoader;
		tip = root.GetChild("tip").asRichTextField;
		time = root.GetChild("time").asTextField;
		time2 = root.GetChild("time2").asTextField;
	}
}
