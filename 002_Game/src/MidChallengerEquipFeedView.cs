/*
 * Resolves two controllers and the named sub-pages, list component, help button, money bar, group
 * and tab list of a FairyGUI root. It stores each of them once when the object is constructed.
 */
using Proto;
using System.Timers;

using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;



public class MidChallengerEquipFeedView
{
	/// <summary>
	/// Function and EquipPos are controller names as written; both are found with GetController.
	/// </summary>
	public FairyGUI.Controller Function;
	public FairyGUI.Controller EquipPos;
	public FairyGUI.GLabel comBg;
	public FairyGUI.GComponent equipListCom;
	/// <summary>
	/// Intensify, awaken, refine and evolve are kept as generic components for callers to wrap
	/// further.
	/// </summary>
	public FairyGUI.GComponent Intensify;
	public FairyGUI.GComponent awaken;
	public FairyGUI.GComponent refine;
	public FairyGUI.GComponent evolve;
	public FairyGUI.GButton btnHelp;
	public FairyGUI.GComponent moneyBar;
	/// <summary>
	/// CONTENT is a GGroup, used for grouping and not for child lookup.
	/// </summary>
	public FairyGUI.GGroup CONTENT;
	public FairyGUI.GList tabList;
	public MidChallengerEquipFeedView(FairyGUI.GComponent root)
	{
		Function = root.GetController("Function");
		EquipPos = root.GetController("EquipPos");
		comBg = root.GetChild("comBg").asLabel;
		equipListCom = root.GetChild("equipListCom").asCom;
		Intensify = root.GetChild("Intensify").asCom;
		awaken = root.GetChild("awaken").asCom;
		refine = root.GetChild("refine").asCom;
		evolve = root.GetChild("evolve").asCom;
		btnHelp = root.GetChild("btnHelp").asButton;
		moneyBar = root.GetChild("moneyBar").asCom;
		CONTENT = root.GetChild("CONTENT").asGroup;
		tabList = root.GetChild("tabList").asList;
	}
}
