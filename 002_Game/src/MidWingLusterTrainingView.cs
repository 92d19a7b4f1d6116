/*
 * Binds a FairyGUI component's ctrlType controller and ten named children to typed fields in one
 * constructor pass, covering three star components, two buttons, two lists and three text fields.
 */
using FairyGUI;

public class MidWingLusterTrainingView
{
	public FairyGUI.Controller ctrlType;
	public FairyGUI.GButton btnClose;
	public FairyGUI.GComponent comCurWingStars;
	public FairyGUI.GComponent comNextWingStars;
	public FairyGUI.GComponent comMaxWingStars;
	public FairyGUI.GButton btnUpGrade;
	public FairyGUI.GList listAttr;
	public FairyGUI.GList listCostItems;
	public FairyGUI.GTextField textMaxLevel;
	public FairyGUI.GTextField textMaxTip;
	public FairyGUI.GTextField textDes_1;

    public MidWingLusterTrainingView(GComponent root)
    {
	    this.ctrlType = root.GetController("ctrlType");
	    // If no child has this name, GetChild gives null and reading asButton on it throws, so the
	    // constructor fails on a missing part.
	    this.btnClose = root.GetChild("btnClose").asButton;
	    this.comCurWingStars = root.GetChild("comCurWingStars").asCom;
	    this.comNextWingStars = root.GetChild("comNextWingStars").asCom;
	    this.comMaxWingStars = root.GetChild("comMaxWingStars").asCom;
	    this.btnUpGrade = root.GetChild("btnUpGrade").asButton;
	    this.listAttr = root.GetChild("listAttr").asList;
	    this.listCostItems = root.GetChild("listCostItems").asList;
	    this.textMaxLevel = root.GetChild("textMaxLevel").asTextField;
	    this.textMaxTip = root.GetChild("textMaxTip").asTextField;
	    this.textDes_1 = root.GetChild("textDes_1").asTextField;
    }
}
