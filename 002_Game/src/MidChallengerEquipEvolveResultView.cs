using Proto;
using System.Timers;

using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;

using GameProto;

using FairyStock.ImageDrawing;
using FairyStock.Utils;

public class MidChallengerEquipEvolveResultView
{
	public FairyGUI.GComponent resultCom;
	/// <summary>
	/// Throws if root has no child named resultCom.
	/// </summary>
	public MidChallengerEquipEvolveResultView(FairyGUI.GComponent root)
	{
		resultCom = root.GetChild("resultCom").asCom;
	}
}
