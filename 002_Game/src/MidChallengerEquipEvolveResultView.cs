/*
 * Finds the child named resultCom, casts it to a component and keeps it in a public field.
 */
using Proto;
using System.Timers;

using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;



public class MidChallengerEquipEvolveResultView
{
	public FairyGUI.GComponent resultCom;
	public MidChallengerEquipEvolveResultView(FairyGUI.GComponent root)
	{
		resultCom = root.GetChild("resultCom").asCom;
	}
}
