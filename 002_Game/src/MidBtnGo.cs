using Proto;
using System.Timers;

using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;



/// <summary>
/// Stores the root's controller named button and its title text field, each found by name when the
/// object is constructed.
/// </summary>
public class MidBtnGo
{
	public FairyGUI.Controller button;
	public FairyGUI.GTextField title;
	public MidBtnGo(FairyGUI.GComponent root)
	{
		// The field named button holds a Controller, not a GButton.
		button = root.GetController("button");
		title = root.GetChild("title").asTextField;
	}
}
