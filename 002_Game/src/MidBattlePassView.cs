/*
 * Collects named children of a FairyGUI root into typed public fields when the object is
 * constructed. These are buttons, a progress bar, a reward list, display slots and text fields.
 * Each field holds whatever the cast returned for its child.
 */
using Proto;
using System.Timers;

using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;



public class MidBattlePassView
{
	public FairyGUI.GButton btnClose;
	public FairyGUI.GProgressBar battlePassBar;
	public FairyGUI.GButton btnTask;
	public FairyGUI.GButton btnExp;
	public FairyGUI.GButton btnClaim;
	public FairyGUI.GComponent showItem_2;
	public FairyGUI.GComponent showItem_3;
	public FairyGUI.GComponent showItem_4;
	public FairyGUI.GButton btnBuyPass;
	public FairyGUI.GImage buyPassLock;
	public FairyGUI.GList rewardList;
	/// <summary>
	/// showItem_1 is resolved as a GLoader, while showItem_2 to showItem_4 are plain components.
	/// Code that treats the four as one set has to allow for the first one's different type.
	/// </summary>
	public FairyGUI.GLoader showItem_1;
	public FairyGUI.GTextField textBattlePassLevel;
	public FairyGUI.GTextField textTips;
	public FairyGUI.GTextField textActTime;
	public FairyGUI.GTextField textGetRewardTime;
	public FairyGUI.GTextField buyTips;
	public FairyGUI.GTextField textShowReward;
	/// <summary>
	/// If two children share a name, GetChild returns the first one it finds, so each field is
	/// bound to at most one child.
	/// </summary>
	public MidBattlePassView(FairyGUI.GComponent root)
	{
		btnClose = root.GetChild("btnClose").asButton;
		battlePassBar = root.GetChild("battlePassBar").asProgress;
		btnTask = root.GetChild("btnTask").asButton;
		btnExp = root.GetChild("btnExp").asButton;
		btnClaim = root.GetChild("btnClaim").asButton;
		showItem_2 = root.GetChild("showItem_2").asCom;
		showItem_3 = root.GetChild("showItem_3").asCom;
		showItem_4 = root.GetChild("showItem_4").asCom;
		btnBuyPass = root.GetChild("btnBuyPass").asButton;
		// buyPassLock is cast with asImage and so must be a GImage child, not a loader.
		buyPassLock = root.GetChild("buyPassLock").asImage;
		rewardList = root.GetChild("rewardList").asList;
		showItem_1 = root.GetChild("showItem_1").asLoader;
		textBattlePassLevel = root.GetChild("textBattlePassLevel").asTextField;
		textTips = root.GetChild("textTips").asTextField;
		textActTime = root.GetChild("textActTime").asTextField;
		textGetRewardTime = root.GetChild("textGetRewardTime").asTextField;
		buyTips = root.GetChild("buyTips").asTextField;
		textShowReward = root.GetChild("textShowReward").asTextField;
	}
}
