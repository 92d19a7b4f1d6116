/*
 * Resolves one page controller, a close button and four GList children from a FairyGUI root by
 * name. It stores each of them in a public field when the object is constructed.
 */
using Proto;
using System.Timers;

using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;



public class MidBattlePassMissionView
{
	public FairyGUI.Controller cPage;
	public FairyGUI.GButton btnClose;
	public FairyGUI.GList btnList;
	public FairyGUI.GList dailyContentList;
	public FairyGUI.GList weekContentList;
	public FairyGUI.GList seasonContentList;
	public MidBattlePassMissionView(FairyGUI.GComponent root)
	{
		cPage = root.GetController("cPage");
		btnClose = root.GetChild("btnClose").asButton;
		btnList = root.GetChild("btnList").asList;
		dailyContentList = root.GetChild("dailyContentList").asList;
		weekContentList = root.GetChild("weekContentList").asList;
		seasonContentList = root.GetChild("seasonContentList").asList;
	}
}
