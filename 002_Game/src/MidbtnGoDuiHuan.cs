/*
 * Finds only the controller named button on the given root and keeps it in a public field.
 */
using Proto;
using System.Timers;

using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;



public class MidbtnGoDuiHuan
{
	public FairyGUI.Controller button;
	public MidbtnGoDuiHuan(FairyGUI.GComponent root)
	{
		button = root.GetController("button");
	}
}
