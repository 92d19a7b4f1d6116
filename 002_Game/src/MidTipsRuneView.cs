/*
 * Keeps a reference to the root's direct child itemTip, cast to a label.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidTipsRuneView
{
	public GLabel itemTip;
	public MidTipsRuneView( GComponent root)
	{
		itemTip = root.GetChild("itemTip").asLabel;
	}
}
