/*
 * Caches typed references to one FairyGUI component's controller and named children, each found
 * once in the constructor, so later code reads fields instead of searching by name.
 */
using FairyGUI;

public class MidWingLusterSubView
{
	public FairyGUI.Controller ctrlType;
	public FairyGUI.GComponent com_model;
	public FairyGUI.GComponent comStars;
	public FairyGUI.GButton btnOpt;
	public FairyGUI.GButton btnTraining;
	public FairyGUI.GGraph modelTouch;
	public FairyGUI.GGroup groupName;
	public FairyGUI.GList listItems;
	public FairyGUI.GList listAttr;
	public FairyGUI.GLoader loaderQuality;
	public FairyGUI.GTextField textName;
	public FairyGUI.GTextField textNoWing;

    public MidWingLusterSubView(GComponent root)
    {
	    // GetController returns null for an unknown name, so this field can be null without any
	    // error here.
	    this.ctrlType = root.GetController("ctrlType");
	    // asCom casts the child found by name; a child of another type leaves the field null.
	    this.com_model = root.GetChild("com_model").asCom;
	    this.comStars = root.GetChild("comStars").asCom;
	    this.btnOpt = root.GetChild("btnOpt").asButton;
	    this.btnTraining = root.GetChild("btnTraining").asButton;
	    this.modelTouch = root.GetChild("modelTouch").asGraph;
	    this.groupName = root.GetChild("groupName").asGroup;
	    this.listItems = root.GetChild("listItems").asList;
	    this.listAttr = root.GetChild("listAttr").asList;
	    this.loaderQuality = root.GetChild("loaderQuality").asLoader;
	    this.textName = root.GetChild("textName").asTextField;
	    this.textNoWing = root.GetChild("textNoWing").asTextField;
    }
}
