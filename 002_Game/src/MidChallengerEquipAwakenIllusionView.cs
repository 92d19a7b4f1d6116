/*
 * Resolves a controller named cMax and the labels, components, a progress bar, buttons, a group, a
 * list and text fields of a FairyGUI root. Each one is found by name and stored once in the
 * constructor.
 */
using Proto;
using System.Timers;

using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;



public class MidChallengerEquipAwakenIllusionView
{
	public FairyGUI.Controller cMax;
	public FairyGUI.GLabel viewBg;
	public FairyGUI.GComponent jiantou;
	public FairyGUI.GProgressBar valueBar;
	public FairyGUI.GComponent modelInfo;
	public FairyGUI.GButton btnTips;
	public FairyGUI.GButton yes;
	/// <summary>
	/// CONTENT is cast to GGroup, so it can be used for group visibility but not for looking up
	/// children.
	/// </summary>
	public FairyGUI.GGroup CONTENT;
	public FairyGUI.GList proplist;
	public FairyGUI.GTextField awakenValue;
	public FairyGUI.GTextField textDes;
	public MidChallengerEquipAwakenIllusionView(FairyGUI.GComponent root)
	{
		cMax = root.GetController("cMax");
		viewBg = root.GetChild("viewBg").asLabel;
		jiantou = root.GetChild("jiantou").asCom;
		valueBar = root.GetChild("valueBar").asProgress;
		modelInfo = root.GetChild("modelInfo").asCom;
		btnTips = root.GetChild("btnTips").asButton;
		// The confirm button is stored in a field named yes.
		yes = root.GetChild("yes").asButton;
		CONTENT = root.GetChild("CONTENT").asGroup;
		proplist = root.GetChild("proplist").asList;
		awakenValue = root.GetChild("awakenValue").asTextField;
		textDes = root.GetChild("textDes").asTextField;
	}
}
