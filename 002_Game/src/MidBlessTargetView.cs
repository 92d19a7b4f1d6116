/*
 * Resolves a list, one icon loader and a text field from a FairyGUI root by name when the object
 * is constructed.
 */
using Proto;
using System.Timers;

using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;



public class MidBlessTargetView
{
	public FairyGUI.GList itemList;
	public FairyGUI.GLoader icon1;
	public FairyGUI.GTextField textNowBless;
	public MidBlessTargetView(FairyGUI.GComponent root)
	{
		itemList = root.GetChild("itemList").asList;
		icon1 = root.GetChild("icon1").asLoader;
		textNowBless = root.GetChild("textNowBless").asTextField;
	}
}
