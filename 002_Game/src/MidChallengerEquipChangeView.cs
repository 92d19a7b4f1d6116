/*
 * Resolves a controller, a label and a suit list from a FairyGUI root by name when the object is
 * constructed.
 */
using Proto;
using System.Timers;

using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;



public class MidChallengerEquipChangeView
{
	public FairyGUI.Controller ctType;
	public FairyGUI.GLabel bgView;
	public FairyGUI.GList suitList;
	public MidChallengerEquipChangeView(FairyGUI.GComponent root)
	{
		ctType = root.GetController("ctType");
		bgView = root.GetChild("bgView").asLabel;
		suitList = root.GetChild("suitList").asList;
	}
}
