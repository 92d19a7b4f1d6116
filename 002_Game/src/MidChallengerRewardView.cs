/*
 * Resolves a controller, a mask button, two tab buttons, a background image and a list from a
 * FairyGUI root during construction.
 */
using Proto;
using System.Timers;

using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;



public class MidChallengerRewardView
{
	public FairyGUI.Controller ctReward;
	public FairyGUI.GButton btnMask;
	public FairyGUI.GButton btntab1;
	public FairyGUI.GButton btntab2;
	public FairyGUI.GImage labBg;
	public FairyGUI.GList rankPerList;
	public MidChallengerRewardView(FairyGUI.GComponent root)
	{
		// ctReward is found separately from the two tab buttons; this class does not connect them.
		ctReward = root.GetController("ctReward");
		btnMask = root.GetChild("btnMask").asButton;
		btntab1 = root.GetChild("btntab1").asButton;
		btntab2 = root.GetChild("btntab2").asButton;
		labBg = root.GetChild("labBg").asImage;
		rankPerList = root.GetChild("rankPerList").asList;
	}
}
