/*
 * Resolves a result controller, a tips button, two team lists, three loaders and four text fields
 * from a FairyGUI root. It stores each one once when the object is constructed.
 */
using Proto;
using System.Timers;

using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;



public class MidChampionshipsResultView
{
	public FairyGUI.Controller ctResult;
	public FairyGUI.GButton btnTips;
	/// <summary>
	/// The two teams use parallel fields with suffixes 1 and 2, and each pair of fields is looked
	/// up separately.
	/// </summary>
	public FairyGUI.GList listTeam1;
	public FairyGUI.GList listTeam2;
	public FairyGUI.GLoader imgBg;
	public FairyGUI.GLoader loaderWin;
	public FairyGUI.GLoader loaderLose;
	public FairyGUI.GTextField txtName1;
	public FairyGUI.GTextField txtName2;
	public FairyGUI.GTextField txtScore1;
	public FairyGUI.GTextField txtScore2;
	public MidChampionshipsResultView(FairyGUI.GComponent root)
	{
		ctResult = root.GetController("ctResult");
		btnTips = root.GetChild("btnTips").asButton;
		listTeam1 = root.GetChild("listTeam1").asList;
		listTeam2 = root.GetChild("listTeam2").asList;
		imgBg = root.GetChild("imgBg").asLoader;
		loaderWin = root.GetChild("loaderWin").asLoader;
		loaderLose = root.GetChild("loaderLose").asLoader;
		txtName1 = root.GetChild("txtName1").asTextField;
		txtName2 = root.GetChild("txtName2").asTextField;
		txtScore1 = root.GetChild("txtScore1").asTextField;
		txtScore2 = root.GetChild("txtScore2").asTextField;
	}
}
