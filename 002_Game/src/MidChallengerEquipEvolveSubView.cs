/*
 * Gathers two controllers and about twenty named children of a FairyGUI root into public fields
 * once in the constructor. The children are equipment slots, three progress bars, nested
 * components, a list and text fields. No values are computed here; the fields only give callers
 * typed access to the parts they fill.
 */
using Proto;
using System.Timers;

using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;



public class MidChallengerEquipEvolveSubView
{
	public FairyGUI.Controller ctType;
	public FairyGUI.Controller caffixCount;
	public FairyGUI.GComponent nextEquip;
	/// <summary>
	/// nowEquip and maxEquip are cast to GButton, while nextEquip is only a component, so the three
	/// slots do not share a type.
	/// </summary>
	public FairyGUI.GButton nowEquip;
	/// <summary>
	/// affixBar1 to affixBar3 and affix1 to affix3 are looked up one by one. Their matching
	/// suffixes are the only link between them, and this class does not pair them.
	/// </summary>
	public FairyGUI.GProgressBar affixBar1;
	public FairyGUI.GProgressBar affixBar2;
	public FairyGUI.GProgressBar affixBar3;
	public FairyGUI.GButton maxEquip;
	public FairyGUI.GComponent costCom;
	public FairyGUI.GComponent tipsCom;
	public FairyGUI.GComponent reListCom;
	public FairyGUI.GList challengerList;
	public FairyGUI.GTextField retainLv;
	public FairyGUI.GTextField retainAwaken;
	public FairyGUI.GTextField nowName;
	public FairyGUI.GTextField nextName;
	public FairyGUI.GTextField retainCaffixCount;
	public FairyGUI.GTextField retainCaffixLv;
	public FairyGUI.GTextField affix1;
	public FairyGUI.GTextField affix2;
	public FairyGUI.GTextField affix3;
	public FairyGUI.GTextField maxName;
	/// <summary>
	/// All lookups run in declaration order, and a missing child name stops the constructor at that
	/// point with an exception.
	/// </summary>
	public MidChallengerEquipEvolveSubView(FairyGUI.GComponent root)
	{
		ctType = root.GetController("ctType");
		// caffixCount is a controller, not a text field, even though retainCaffixCount below is
		// text.
		caffixCount = root.GetController("caffixCount");
		nextEquip = root.GetChild("nextEquip").asCom;
		nowEquip = root.GetChild("nowEquip").asButton;
		affixBar1 = root.GetChild("affixBar1").asProgress;
		affixBar2 = root.GetChild("affixBar2").asProgress;
		affixBar3 = root.GetChild("affixBar3").asProgress;
		maxEquip = root.GetChild("maxEquip").asButton;
		costCom = root.GetChild("costCom").asCom;
		tipsCom = root.GetChild("tipsCom").asCom;
		reListCom = root.GetChild("reListCom").asCom;
		challengerList = root.GetChild("challengerList").asList;
		retainLv = root.GetChild("retainLv").asTextField;
		retainAwaken = root.GetChild("retainAwaken").asTextField;
		nowName = root.GetChild("nowName").asTextField;
		nextName = root.GetChild("nextName").asTextField;
		retainCaffixCount = root.GetChild("retainCaffixCount").asTextField;
		retainCaffixLv = root.GetChild("retainCaffixLv").asTextField;
		affix1 = root.GetChild("affix1").asTextField;
		affix2 = root.GetChild("affix2").asTextField;
		affix3 = root.GetChild("affix3").asTextField;
		maxName = root.GetChild("maxName").asTextField;
	}
}
