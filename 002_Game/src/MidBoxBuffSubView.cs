using Proto;
using System.Timers;

using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;



/// <summary>
/// Finds the child named buffDes, casts it to a text field and stores it for callers to fill.
/// </summary>
public class MidBoxBuffSubView
{
	public FairyGUI.GTextField buffDes;
	public MidBoxBuffSubView(FairyGUI.GComponent root)
	{
		buffDes = root.GetChild("buffDes").asTextField;
	}
}
