using Proto;
using System.Timers;

using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;



/// <summary>
/// Finds the root's child named list, casts it to GList and keeps it in a public field.
/// </summary>
public class MidBoxAwardSubView
{
	public FairyGUI.GList list;
	public MidBoxAwardSubView(FairyGUI.GComponent root)
	{
		list = root.GetChild("list").asList;
	}
}
