/*
 * Binds an activity view's ctTab controller, tran_1 transition, two content components, buttons,
 * money bar, two tabs, three background loaders and a time text field.
 */
using FairyGUI;

public class MidLibraActView
{
	public Controller ctTab;
	public Transition tran_1;
	public GComponent comAddUp;
	public GComponent comLibra;
	public GButton btnTips;
	public GButton btnClose;
	public GComponent moneyBar;
	public GButton tab1;
	public GButton tab2;
	public GLoader bg1;
	public GLoader bg2;
	public GLoader leftBg;
	public GTextField labTime;

	
	public MidLibraActView(GComponent root)
	{
		ctTab = root.GetController("ctTab");
		// GetTransition returns null for an unknown name rather than throwing, so a wrong name
		// only shows when tran_1 is used.
		tran_1 = root.GetTransition("tran_1");
		comAddUp = root.GetChild("comAddUp").asCom;
		comLibra = root.GetChild("comLibra").asCom;
		btnTips = root.GetChild("btnTips").asButton;
		btnClose = root.GetChild("btnClose").asButton;
		moneyBar = root.GetChild("moneyBar").asCom;
		tab1 = root.GetChild("tab1").asButton;
		tab2 = root.GetChild("tab2").asButton;
		bg1 = root.GetChild("bg1").asLoader;
		bg2 = root.GetChild("bg2").asLoader;
		leftBg = root.GetChild("leftBg").asLoader;
		labTime = root.GetChild("labTime").asTextField;
	}
}
