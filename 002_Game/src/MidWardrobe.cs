/*
 * Resolves three controllers and ten named direct children of the given root in one constructor
 * pass. Each reference is kept in a public field for the caller to drive.
 */
using UnityEngine;
using FairyGUI;
using LGame;
public class MidWardrobe
{
	public Controller cType;
	public Controller c1;
	public Controller cTime;
	public GComponent comWardrobeAttr;
	public GComponent comSelectFashion;
	public GComponent comModel;
	public GButton btnConfirm;
	public GButton btnIdle;
	public GButton btnRun;
	public GButton btnSave;
	public GButton btnReset;
	public GComponent comPreinstall;
	public GGraph modelTouch;
	public MidWardrobe( GComponent root)
	{
		cType = root.GetController("cType");
		c1 = root.GetController("c1");
		cTime = root.GetController("cTime");
		comWardrobeAttr = root.GetChild("comWardrobeAttr").asCom;
		comSelectFashion = root.GetChild("comSelectFashion").asCom;
		comModel = root.GetChild("comModel").asCom;
		btnConfirm = root.GetChild("btnConfirm").asButton;
		btnIdle = root.GetChild("btnIdle").asButton;
		btnRun = root.GetChild("btnRun").asButton;
		btnSave = root.GetChild("btnSave").asButton;
		btnReset = root.GetChild("btnReset").asButton;
		comPreinstall = root.GetChild("comPreinstall").asCom;
		// modelTouch is cast to GGraph. If the child in the package is of another type, the
		// as-cast leaves this field null instead of throwing.
		modelTouch = root.GetChild("modelTouch").asGraph;
	}
}
