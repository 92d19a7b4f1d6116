/*
 * Binds a type controller, three buttons, a background image and title and content text from a
 * FairyGUI root to public fields during construction.
 */
using Proto;
using System.Timers;

using UnityEngine;
using UnityEngine.UI;
using FairyGUI;
using DG.Tweening;



public class MidChallengerEquipCheckView
{
	public FairyGUI.Controller ctType;
	public FairyGUI.GButton btnOk;
	public FairyGUI.GButton btnCancel;
	public FairyGUI.GButton btnClose;
	public FairyGUI.GImage imgBg;
	public FairyGUI.GRichTextField txtContent;
	public FairyGUI.GTextField txtTitle;
	public MidChallengerEquipCheckView(FairyGUI.GComponent root)
	{
		// ctType is found with GetController, so it is null if the root defines no controller by
		// that name.
		ctType = root.GetController("ctType");
		btnOk = root.GetChild("btnOk").asButton;
		btnCancel = root.GetChild("btnCancel").asButton;
		btnClose = root.GetChild("btnClose").asButton;
		imgBg = root.GetChild("imgBg").asImage;
		txtContent = root.GetChild("txtContent").asRichTextField;
		txtTitle = root.GetChild("txtTitle").asTextField;
	}
}
