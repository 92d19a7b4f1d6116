/*
 * Stores seven named children of one FairyGUI component in typed fields, a tip button, a gift
 * list, two image loaders and three text fields, each looked up once in the constructor; no
 * controller is read.
 */
using FairyGUI;

public class MidZeroBuyView
{
	public FairyGUI.GButton btnTip;
	public FairyGUI.GList listGift;
	public FairyGUI.GLoader imgBg;
	public FairyGUI.GLoader bgBanner;
	public FairyGUI.GTextField wordLable;
	public FairyGUI.GTextField txtTimeBuy;
	public FairyGUI.GTextField tip;

    public MidZeroBuyView(GComponent root)
    {
	    this.btnTip = root.GetChild("btnTip").asButton;
	    this.listGift = root.GetChild("listGift").asList;
	    this.imgBg = root.GetChild("imgBg").asLoader;
	    this.bgBanner = root.GetChild("bgBanner").asLoader;
	    this.wordLable = root.GetChild("wordLable").asTextField;
	    this.txtTimeBuy = root.GetChild("txtTimeBuy").asTextField;
	    this.tip = root.GetChild("tip").asTextField;
    }
}
