/*
 * Looks up two buttons, a list and two text fields among the root's direct children once, and
 * keeps them in public fields for the caller.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidTipsSelfSelectView
{
	public GButton btnClose;
	public GButton btnOk;
	public GList listSelect;
	public GTextField txtMax;
	public GTextField txtSelected;
	public MidTipsSelfSelectView( GComponent root)
	{
		btnClose = root.GetChild("btnClose").asButton;
		btnOk = root.GetChild("btnOk").asButton;
		listSelect = root.GetChild("listSelect").asList;
		txtMax = root.GetChild("txtMax").asTextField;
		txtSelected = root.GetChild("txtSelected").asTextField;
	}
}
