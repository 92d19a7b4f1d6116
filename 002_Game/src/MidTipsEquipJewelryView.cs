/*
 * Looks up the root's direct children leftEquipTip and rightEquipTip once, at construction, and
 * keeps them as components.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidTipsEquipJewelryView
{
	public GComponent leftEquipTip;
	public GComponent rightEquipTip;
	public MidTipsEquipJewelryView( GComponent root)
	{
		leftEquipTip = root.GetChild("leftEquipTip").asCom;
		rightEquipTip = root.GetChild("rightEquipTip").asCom;
	}
}
