/*
 * Binds three controllers and the tab buttons, result component, groups, background image, two
 * lists and text fields of a FairyGUI ranking screen to public fields. Every field is resolved
 * once in the constructor, by name. Nothing here switches tabs or fills the lists.
 */
using Proto;
using System.Timers;

using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;



public class MidChallengerRankView
{
	/// <summary>
	/// ctRankType, ctHasData and cResult are separate controllers and are found without any cast.
	/// </summary>
	public FairyGUI.Controller ctRankType;
	public FairyGUI.Controller ctHasData;
	public FairyGUI.Controller cResult;
	/// <summary>
	/// The four tabs are stored as separate GButton fields and are not bound to ctRankType here.
	/// </summary>
	public FairyGUI.GButton tabWeek;
	public FairyGUI.GButton tabRes;
	public FairyGUI.GButton tabTeam;
	public FairyGUI.GButton tabScore;
	public FairyGUI.GButton btnClose;
	public FairyGUI.GComponent resultCom;
	public FairyGUI.GButton btnPreview;
	public FairyGUI.GButton btnTips;
	/// <summary>
	/// rankPersonal, rankPersonal2 and rankPersonal3 are cast to GGroup, so each child must be a
	/// group.
	/// </summary>
	public FairyGUI.GGroup rankPersonal;
	public FairyGUI.GGroup rankPersonal2;
	public FairyGUI.GGroup rankPersonal3;
	public FairyGUI.GImage bg;
	public FairyGUI.GList personalRankList;
	public FairyGUI.GList rewardList;
	public FairyGUI.GTextField txtMergeTip;
	public FairyGUI.GTextField txtSeaonName;
	public FairyGUI.GTextField txtNextTime;
	/// <summary>
	/// Construction fails with an exception at the first child name that the root does not contain.
	/// </summary>
	public MidChallengerRankView(FairyGUI.GComponent root)
	{
		ctRankType = root.GetController("ctRankType");
		ctHasData = root.GetController("ctHasData");
		cResult = root.GetController("cResult");
		tabWeek = root.GetChild("tabWeek").asButton;
		tabRes = root.GetChild("tabRes").asButton;
		tabTeam = root.GetChild("tabTeam").asButton;
		tabScore = root.GetChild("tabScore").asButton;
		btnClose = root.GetChild("btnClose").asButton;
		resultCom = root.GetChild("resultCom").asCom;
		btnPreview = root.GetChild("btnPreview").asButton;
		btnTips = root.GetChild("btnTips").asButton;
		rankPersonal = root.GetChild("rankPersonal").asGroup;
		rankPersonal2 = root.GetChild("rankPersonal2").asGroup;
		rankPersonal3 = root.GetChild("rankPersonal3").asGroup;
		bg = root.GetChild("bg").asImage;
		personalRankList = root.GetChild("personalRankList").asList;
		rewardList = root.GetChild("rewardList").asList;
		txtMergeTip = root.GetChild("txtMergeTip").asTextField;
		txtSeaonName = root.GetChild("txtSeaonName").asTextField;
		txtNextTime = root.GetChild("txtNextTime").asTextField;
	}
}
