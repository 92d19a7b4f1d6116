/*
 * Binds a component's controller, transition and twenty-six named children to typed public fields
 * in one constructor pass, giving callers direct references instead of repeated name lookups. The
 * class reads nothing back and keeps no state of its own beyond these references.
 */
using FairyGUI;

public class MidComposeView
{
	public Controller ctExtra;
	/// <summary>
	/// GetTransition only finds the transition and does not play it, and it returns null when the
	/// component has none named "t0".
	/// </summary>
	public Transition t0;
	public GLabel comBg;
	public GButton btnCompose;
	public GComponent objNumControl;
	public GButton btnNumControl;
	public GProgressBar barPrg;
	public GComponent objItemExtra;
	public GComponent objItemCompose;
	public GButton previewBtn;
	public GButton btnAdd;
	public GButton btnAutoCompose;
	public GButton btnCancel;
	public GComponent previewEquip;
	public GGraph mask;
	/// <summary>
	/// The five tween images are bound as separate fields, not as a collection, so code that walks
	/// them must list each one.
	/// </summary>
	public GImage tween1;
	public GImage tween2;
	public GImage tween3;
	public GImage tween4;
	public GImage tween5;
	public GList listTopMenu;
	public GList listLeftMenu;
	public GList listConsume;
	public GTextField txtTip;
	public GTextField txtConsume;
	public GTextField lblPowerRemain;
	public GTextField itemName;
	public GTextField makeCountText;
	/// <summary>
	/// The lookups do not depend on each other, so their order can change freely. Each field is
	/// read once here, so a child added or renamed on root afterwards is not reflected.
	/// </summary>
	public MidComposeView(GComponent root)
	{
		ctExtra = root.GetController("ctExtra");
		t0 = root.GetTransition("t0");
		// asLabel is a plain cast to GLabel, so a child of another component type, such as a
		// button, leaves comBg null rather than throwing.
		comBg = root.GetChild("comBg").asLabel;
		btnCompose = root.GetChild("btnCompose").asButton;
		objNumControl = root.GetChild("objNumControl").asCom;
		btnNumControl = root.GetChild("btnNumControl").asButton;
		barPrg = root.GetChild("barPrg").asProgress;
		objItemExtra = root.GetChild("objItemExtra").asCom;
		objItemCompose = root.GetChild("objItemCompose").asCom;
		previewBtn = root.GetChild("previewBtn").asButton;
		btnAdd = root.GetChild("btnAdd").asButton;
		btnAutoCompose = root.GetChild("btnAutoCompose").asButton;
		btnCancel = root.GetChild("btnCancel").asButton;
		previewEquip = root.GetChild("previewEquip").asCom;
		mask = root.GetChild("mask").asGraph;
		tween1 = root.GetChild("tween1").asImage;
		tween2 = root.GetChild("tween2").asImage;
		tween3 = root.GetChild("tween3").asImage;
		tween4 = root.GetChild("tween4").asImage;
		tween5 = root.GetChild("tween5").asImage;
		listTopMenu = root.GetChild("listTopMenu").asList;
		listLeftMenu = root.GetChild("listLeftMenu").asList;
		listConsume = root.GetChild("listConsume").asList;
		txtTip = root.GetChild("txtTip").asTextField;
		txtConsume = root.GetChild("txtConsume").asTextField;
		lblPowerRemain = root.GetChild("lblPowerRemain").asTextField;
		itemName = root.GetChild("itemName").asTextField;
		makeCountText = root.GetChild("makeCountText").asTextField;
	}
}
