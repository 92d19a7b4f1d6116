/*
 * Looks up the ctrlType controller and sixteen named children of one FairyGUI component and stores
 * each in a typed field when constructed, including four separate position buttons, wingPos1 to
 * wingPos4.
 */
using FairyGUI;

public class MidWingPosResonanceSubView
{
	public FairyGUI.Controller ctrlType;
	public FairyGUI.GComponent com_model;
	public FairyGUI.GButton wingPos1;
	public FairyGUI.GButton wingPos2;
	public FairyGUI.GButton wingPos3;
	public FairyGUI.GButton wingPos4;
	public FairyGUI.GButton btnChange;
	public FairyGUI.GComponent comWingEffectSelect;
	public FairyGUI.GGraph modelTouch;
	public FairyGUI.GList listItems;
	public FairyGUI.GList listAttr;
	public FairyGUI.GLoader imgLvBg;
	public FairyGUI.GTextField textNoWing;
	public FairyGUI.GTextField txtSkillPoint;
	public FairyGUI.GTextField textCurLevel;
	public FairyGUI.GTextField textNextLevel;
	public FairyGUI.GTextField txtCondition;

    public MidWingPosResonanceSubView(GComponent root)
    {
	    this.ctrlType = root.GetController("ctrlType");
	    this.com_model = root.GetChild("com_model").asCom;
	    // The four position buttons are fetched one by one; a name missing from the UI makes
	    // GetChild give null and the asButton read throw.
	    this.wingPos1 = root.GetChild("wingPos1").asButton;
	    this.wingPos2 = root.GetChild("wingPos2").asButton;
	    this.wingPos3 = root.GetChild("wingPos3").asButton;
	    this.wingPos4 = root.GetChild("wingPos4").asButton;
	    this.btnChange = root.GetChild("btnChange").asButton;
	    this.comWingEffectSelect = root.GetChild("comWingEffectSelect").asCom;
	    // modelTouch is taken as a GGraph; any other object type leaves the field null.
	    this.modelTouch = root.GetChild("modelTouch").asGraph;
	    this.listItems = root.GetChild("listItems").asList;
	    this.listAttr = root.GetChild("listAttr").asList;
	    // imgLvBg is read as a GLoader, so it must be a loader in the UI, not an image.
	    this.imgLvBg = root.GetChild("imgLvBg").asLoader;
	    this.textNoWing = root.GetChild("textNoWing").asTextField;
	    this.txtSkillPoint = root.GetChild("txtSkillPoint").asTextField;
	    this.textCurLevel = root.GetChild("textCurLevel").asTextField;
	    this.textNextLevel = root.GetChild("textNextLevel").asTextField;
	    this.txtCondition = root.GetChild("txtCondition").asTextField;
    }
}
