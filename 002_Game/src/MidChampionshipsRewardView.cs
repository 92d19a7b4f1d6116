/*
 * Resolves a mask button, a background image, a list and a title text field from a FairyGUI root
 * by name during construction.
 */
using Proto;
using System.Timers;

using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;



public class MidChampionshipsRewardView
{
	public FairyGUI.GButton btnMask;
	public FairyGUI.GImage labBg;
	public FairyGUI.GList rankPerList;
	public FairyGUI.GTextField title;
	public MidChampionshipsRewardView(FairyGUI.GComponent root)
	{
		btnMask = root.GetChild("btnMask").asButton;
		labBg = root.GetChild("labBg").asImage;
		rankPerList = root.GetChild("rankPerList").asList;
		title = root.GetChild("title").asTextField;
	}
}
