/*
 * Binds two controllers and the tab buttons, a detail component, a title group, a background
 * image, two lists, a loader and a title text of a FairyGUI ranking screen to public fields. Each
 * field is resolved once in the constructor.
 */
using Proto;
using System.Timers;

using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;



public class MidChampionshipsRankView
{
	/// <summary>
	/// ctRankType and ctHasData are found with GetController and are null if the root has no
	/// controller of that name.
	/// </summary>
	public FairyGUI.Controller ctRankType;
	public FairyGUI.Controller ctHasData;
	public FairyGUI.GButton tabMatchDetail;
	public FairyGUI.GButton tabScore;
	public FairyGUI.GButton tabWeek;
	public FairyGUI.GButton btnClose;
	public FairyGUI.GButton btnPreview;
	public FairyGUI.GButton btnTips;
	public FairyGUI.GComponent comMatchDetail;
	public FairyGUI.GGroup rankTitle;
	/// <summary>
	/// bg is a GImage while imgBg is a GLoader, so only imgBg can be given a resource URL at
	/// runtime.
	/// </summary>
	public FairyGUI.GImage bg;
	public FairyGUI.GList rankList;
	public FairyGUI.GList rewardList;
	public FairyGUI.GLoader imgBg;
	public FairyGUI.GTextField txtViewTitle;
	public MidChampionshipsRankView(FairyGUI.GComponent root)
	{
		ctRankType = root.GetController("ctRankType");
		ctHasData = root.GetController("ctHasData");
		tabMatchDetail = root.GetChild("tabMatchDetail").asButton;
		tabScore = root.GetChild("tabScore").asButton;
		tabWeek = root.GetChild("tabWeek").asButton;
		btnClose = root.GetChild("btnClose").asButton;
		btnPreview = root.GetChild("btnPreview").asButton;
		btnTips = root.GetChild("btnTips").asButton;
		comMatchDetail = root.GetChild("comMatchDetail").asCom;
		rankTitle = root.GetChild("rankTitle").asGroup;
		bg = root.GetChild("bg").asImage;
		rankList = root.GetChild("rankList").asList;
		rewardList = root.GetChild("rewardList").asList;
		imgBg = root.GetChild("imgBg").asLoader;
		txtViewTitle = root.GetChild("txtViewTitle").asTextField;
	}
}
