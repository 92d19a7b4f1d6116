/*
 * Resolves labels, buttons, a week list, a loader and several text fields from a FairyGUI root by
 * name. It stores each one once when the object is constructed.
 */
using Proto;
using System.Timers;

using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;



public class MidChallengerView
{
	/// <summary>
	/// imgBg is cast to GLabel and imgBg2 to GLoader, so the two backgrounds need different
	/// handling.
	/// </summary>
	public FairyGUI.GLabel imgBg;
	public FairyGUI.GButton btnEnter;
	public FairyGUI.GButton btnTips;
	/// <summary>
	/// tips2 is a GLabel, unlike the other tip fields, which are text fields.
	/// </summary>
	public FairyGUI.GLabel tips2;
	public FairyGUI.GButton btnRank;
	public FairyGUI.GList weekList;
	public FairyGUI.GLoader imgBg2;
	public FairyGUI.GTextField countTimeText;
	public FairyGUI.GTextField resultAward;
	public FairyGUI.GTextField serverTips;
	public FairyGUI.GTextField openTips;
	public FairyGUI.GTextField openTips2;
	/// <summary>
	/// Each name must match a child of the root exactly, or the constructor throws.
	/// </summary>
	public MidChallengerView(FairyGUI.GComponent root)
	{
		imgBg = root.GetChild("imgBg").asLabel;
		btnEnter = root.GetChild("btnEnter").asButton;
		btnTips = root.GetChild("btnTips").asButton;
		tips2 = root.GetChild("tips2").asLabel;
		btnRank = root.GetChild("btnRank").asButton;
		weekList = root.GetChild("weekList").asList;
		imgBg2 = root.GetChild("imgBg2").asLoader;
		countTimeText = root.GetChild("countTimeText").asTextField;
		resultAward = root.GetChild("resultAward").asTextField;
		serverTips = root.GetChild("serverTips").asTextField;
		openTips = root.GetChild("openTips").asTextField;
		openTips2 = root.GetChild("openTips2").asTextField;
	}
}
