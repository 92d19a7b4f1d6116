/*
 * Caches three controllers, two transitions and the named direct children of the given root in a
 * single constructor pass. Callers then reach them through public fields instead of repeating name
 * lookups.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidTipsEquipView
{
	public Controller isCompare;
	public Controller cpreview;
	public Controller isPopup;
	public Transition tShowRight;
	public Transition tShowLeft;
	public GComponent leftEquipTip;
	public GComponent rightEquipTip;
	public GButton leftSwitchBtn;
	public GButton rightSwitchBtn;
	public GComponent leftSuitInfo;
	public GComponent leftEquipSkill;
	public GComponent rightSuitInfo;
	public GComponent rightEquipSkill;
	public GButton btnPopup;
	public GButton btnNoPopup;
	public GTextField autoText;
	public MidTipsEquipView( GComponent root)
	{
		// Controllers and transitions are looked up on the root itself. FairyGUI returns null for
		// an unknown name, so a renamed controller only shows up later as a null field.
		isCompare = root.GetController("isCompare");
		cpreview = root.GetController("cpreview");
		isPopup = root.GetController("isPopup");
		tShowRight = root.GetTransition("tShowRight");
		tShowLeft = root.GetTransition("tShowLeft");
		// GetChild searches only the root's direct children, so each of these names must sit at
		// the top level of the root component.
		leftEquipTip = root.GetChild("leftEquipTip").asCom;
		rightEquipTip = root.GetChild("rightEquipTip").asCom;
		leftSwitchBtn = root.GetChild("leftSwitchBtn").asButton;
		rightSwitchBtn = root.GetChild("rightSwitchBtn").asButton;
		leftSuitInfo = root.GetChild("leftSuitInfo").asCom;
		leftEquipSkill = root.GetChild("leftEquipSkill").asCom;
		rightSuitInfo = root.GetChild("rightSuitInfo").asCom;
		rightEquipSkill = root.GetChild("rightEquipSkill").asCom;
		btnPopup = root.GetChild("btnPopup").asButton;
		btnNoPopup = root.GetChild("btnNoPopup").asButton;
		autoText = root.GetChild("autoText").asTextField;
	}
}
