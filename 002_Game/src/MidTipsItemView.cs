/*
 * Keeps a reference to the root's direct child itemTip, cast to a label.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidTipsItemView
{
	public GLabel itemTip;
	public MidTipsItemView( GComponent root)
	{
		itemTip = root.GetChild("itemTip").asLabel;
	}
}
