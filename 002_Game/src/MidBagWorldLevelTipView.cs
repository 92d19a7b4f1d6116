/*
 * Resolves named buttons, a progress bar and text fields from a FairyGUI root once in the
 * constructor. It keeps each one in a public field so that callers can set text or values
 * directly.
 */
using Proto;
using System.Timers;

using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;



public class MidBagWorldLevelTipView
{
	public FairyGUI.GButton btnOk;
	public FairyGUI.GButton btnToSkill;
	public FairyGUI.GButton btnToSeason;
	public FairyGUI.GProgressBar progress;
	public FairyGUI.GTextField txtLevel;
	public FairyGUI.GTextField txtTipLevel;
	public FairyGUI.GTextField txtTipLevel2;
	public FairyGUI.GTextField txtNextTime;
	public MidBagWorldLevelTipView(FairyGUI.GComponent root)
	{
		btnOk = root.GetChild("btnOk").asButton;
		btnToSkill = root.GetChild("btnToSkill").asButton;
		btnToSeason = root.GetChild("btnToSeason").asButton;
		// asProgress gives a value only when the child named progress really is a GProgressBar;
		// any other child type leaves the field null.
		progress = root.GetChild("progress").asProgress;
		txtLevel = root.GetChild("txtLevel").asTextField;
		txtTipLevel = root.GetChild("txtTipLevel").asTextField;
		txtTipLevel2 = root.GetChild("txtTipLevel2").asTextField;
		txtNextTime = root.GetChild("txtNextTime").asTextField;
	}
}
