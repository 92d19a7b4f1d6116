/*
 * Collects the ctModel controller and fourteen named children of one FairyGUI component into typed
 * fields at construction, covering a money bar, buttons, a progress bar, graphs, an image loader
 * and two text fields.
 */
using FairyGUI;

public class MidWishView
{
	public FairyGUI.Controller ctModel;
	public FairyGUI.GComponent moneyBar;
	public FairyGUI.GButton btnHelp;
	public FairyGUI.GButton btnClose;
	public FairyGUI.GComponent objCoin;
	public FairyGUI.GButton ckSkip;
	public FairyGUI.GProgressBar prg;
	public FairyGUI.GButton btnBuy;
	public FairyGUI.GButton pnlEffect;
	public FairyGUI.GGraph modelRain;
	public FairyGUI.GGraph objPos;
	public FairyGUI.GGraph mainRoot;
	public FairyGUI.GLoader imgBg;
	public FairyGUI.GTextField txtFreeTimes;
	public FairyGUI.GTextField txtCurTimes;

    public MidWishView(GComponent root)
    {
	    this.ctModel = root.GetController("ctModel");
	    this.moneyBar = root.GetChild("moneyBar").asCom;
	    this.btnHelp = root.GetChild("btnHelp").asButton;
	    this.btnClose = root.GetChild("btnClose").asButton;
	    this.objCoin = root.GetChild("objCoin").asCom;
	    // ckSkip and pnlEffect are taken as GButton, so they must be button objects in the UI for
	    // these fields to be set.
	    this.ckSkip = root.GetChild("ckSkip").asButton;
	    // asProgress yields a GProgressBar.
	    this.prg = root.GetChild("prg").asProgress;
	    this.btnBuy = root.GetChild("btnBuy").asButton;
	    this.pnlEffect = root.GetChild("pnlEffect").asButton;
	    this.modelRain = root.GetChild("modelRain").asGraph;
	    this.objPos = root.GetChild("objPos").asGraph;
	    this.mainRoot = root.GetChild("mainRoot").asGraph;
	    this.imgBg = root.GetChild("imgBg").asLoader;
	    this.txtFreeTimes = root.GetChild("txtFreeTimes").asTextField;
	    this.txtCurTimes = root.GetChild("txtCurTimes").asTextField;
    }
}
