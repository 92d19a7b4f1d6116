/*
 * Fetches five named direct children of the root once in the constructor: two buttons, one
 * component and two text fields. It exposes them as public fields.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidTipsQuickEquipWearView
{
	public GButton btnClose;
	public GComponent comItem;
	public GButton btnUse;
	public GTextField title;
	public GTextField txtName;
	public MidTipsQuickEquipWearView( GComponent root)
	{
		btnClose = root.GetChild("btnClose").asButton;
		comItem = root.GetChild("comItem").asCom;
		btnUse = root.GetChild("btnUse").asButton;
		title = root.GetChild("title").asTextField;
		txtName = root.GetChild("txtName").asTextField;
	}
}
