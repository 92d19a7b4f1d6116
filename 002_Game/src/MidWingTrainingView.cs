/*
 * Binds two controllers, ctrlType and ctrlStar, and fifteen named children of one FairyGUI
 * component to typed fields in a single constructor pass: five buttons, three star components,
 * attribute and cost lists, and five text fields.
 */
using FairyGUI;

public class MidWingTrainingView
{
	public FairyGUI.Controller ctrlType;
	public FairyGUI.Controller ctrlStar;
	public FairyGUI.GButton btnType_1;
	public FairyGUI.GButton btnType_2;
	public FairyGUI.GButton btnClose;
	public FairyGUI.GComponent comCurWingStars;
	public FairyGUI.GComponent comNextWingStars;
	public FairyGUI.GComponent comMaxWingStars;
	public FairyGUI.GButton btnUpLevel;
	public FairyGUI.GButton btnUpGrade;
	public FairyGUI.GList listAttr;
	public FairyGUI.GList listCostItems;
	public FairyGUI.GTextField textCurLevel;
	public FairyGUI.GTextField textNextLevel;
	public FairyGUI.GTextField textMaxLevel;
	public FairyGUI.GTextField textMaxTip;
	public FairyGUI.GTextField textDes_1;

    public MidWingTrainingView(GComponent root)
    {
	    // Both controllers come from GetController, which gives null for an unknown name instead
	    // of throwing, so a misnamed controller shows up only when its field is used.
	    this.ctrlType = root.GetController("ctrlType");
	    this.ctrlStar = root.GetController("ctrlStar");
	    this.btnType_1 = root.GetChild("btnType_1").asButton;
	    this.btnType_2 = root.GetChild("btnType_2").asButton;
	    this.btnClose = root.GetChild("btnClose").asButton;
	    // The three star components are looked up independently; each must be a GComponent or its
	    // field stays null.
	    this.comCurWingStars = root.GetChild("comCurWingStars").asCom;
	    this.comNextWingStars = root.GetChild("comNextWingStars").asCom;
	    this.comMaxWingStars = root.GetChild("comMaxWingStars").asCom;
	    this.btnUpLevel = root.GetChild("btnUpLevel").asButton;
	    this.btnUpGrade = root.GetChild("btnUpGrade").asButton;
	    this.listAttr = root.GetChild("listAttr").asList;
	    this.listCostItems = root.GetChild("listCostItems").asList;
	    this.textCurLevel = root.GetChild("textCurLevel").asTextField;
	    this.textNextLevel = root.GetChild("textNextLevel").asTextField;
	    this.textMaxLevel = root.GetChild("textMaxLevel").asTextField;
	    this.textMaxTip = root.GetChild("textMaxTip").asTextField;
	    this.textDes_1 = root.GetChild("textDes_1").asTextField;
    }
}
