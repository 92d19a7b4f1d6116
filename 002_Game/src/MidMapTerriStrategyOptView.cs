/*
 * Resolves a state controller, two buttons, a numeric control component, a background loader and
 * five text fields by exact name from a FairyGUI root. This happens only in the constructor, and
 * no other behaviour is defined.
 */
using FairyGUI;

/// <summary>
/// MidMapTerriStrategyOptView
/// </summary>
public class MidMapTerriStrategyOptView
{
	/// <summary>
	/// ctState is read with GetController, so it refers to a controller on the root rather than to
	/// a child.
	/// </summary>
	public Controller ctState;
	public GButton btnConfirm;
	/// <summary>
	/// numCtrl is kept as a plain GComponent. Its own parts must be looked up from it.
	/// </summary>
	public GComponent numCtrl;
	public GButton btnClose;
	public GLoader imgBg;
	public GTextField txtName;
	public GTextField txtCD;
	public GTextField txtContent;
	public GTextField txtCost;
	public GTextField txtTip;
	public MidMapTerriStrategyOptView(GComponent root)
	{
		ctState = root.GetController("ctState");
		btnConfirm = root.GetChild("btnConfirm").asButton;
		numCtrl = root.GetChild("numCtrl").asCom;
		btnClose = root.GetChild("btnClose").asButton;
		imgBg = root.GetChild("imgBg").asLoader;
		txtName = root.GetChild("txtName").asTextField;
		txtCD = root.GetChild("txtCD").asTextField;
		txtContent = root.GetChild("txtContent").asTextField;
		txtCost = root.GetChild("txtCost").asTextField;
		txtTip = root.GetChild("txtTip").asTextField;
	}
}
