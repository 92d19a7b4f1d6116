/*
 * Fetches four buttons, a component and a rich text field by name from the root once, so a caller
 * can wire them without searching the tree again.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidTreasureBoxSpeedView
{
	public GButton btnCancel;
	public GButton btnOk;
	public GComponent numControll;
	public GButton btnMin;
	public GButton btnMax;
	public GRichTextField tipsText;
	public MidTreasureBoxSpeedView( GComponent root)
	{
		btnCancel = root.GetChild("btnCancel").asButton;
		btnOk = root.GetChild("btnOk").asButton;
		numControll = root.GetChild("numControll").asCom;
		btnMin = root.GetChild("btnMin").asButton;
		btnMax = root.GetChild("btnMax").asButton;
		tipsText = root.GetChild("tipsText").asRichTextField;
	}
}
