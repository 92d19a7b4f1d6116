/*
 * Binds the cType and ctEmpty controllers and twenty named children of one FairyGUI component to
 * typed fields in the constructor: four buttons, two groups, two images, three lists, a rich text
 * field and eight plain text fields.
 */
using FairyGUI;

public class MidwingPosUpStarSubView
{
	public FairyGUI.Controller cType;
	public FairyGUI.Controller ctEmpty;
	public FairyGUI.GButton yes;
	public FairyGUI.GButton comWingEquip;
	public FairyGUI.GButton tabEquiped;
	public FairyGUI.GButton tabBag;
	public FairyGUI.GGroup cost;
	public FairyGUI.GGroup mGroup;
	public FairyGUI.GImage red;
	public FairyGUI.GImage jiantou;
	public FairyGUI.GList proplist;
	public FairyGUI.GList costList;
	public FairyGUI.GList listPos;
	public FairyGUI.GRichTextField success;
	public FairyGUI.GTextField nowequipname;
	public FairyGUI.GTextField title;
	public FairyGUI.GTextField equipTitle;
	public FairyGUI.GTextField nowlevel;
	public FairyGUI.GTextField nextlevel;
	public FairyGUI.GTextField levelNow;
	public FairyGUI.GTextField levelNext;
	public FairyGUI.GTextField NoEquipTips;

    public MidwingPosUpStarSubView(GComponent root)
    {
	    this.cType = root.GetController("cType");
	    this.ctEmpty = root.GetController("ctEmpty");
	    this.yes = root.GetChild("yes").asButton;
	    // comWingEquip is cast with asButton, so it must be a button in the UI, not a plain
	    // component, or the field is null.
	    this.comWingEquip = root.GetChild("comWingEquip").asButton;
	    this.tabEquiped = root.GetChild("tabEquiped").asButton;
	    this.tabBag = root.GetChild("tabBag").asButton;
	    this.cost = root.GetChild("cost").asGroup;
	    this.mGroup = root.GetChild("mGroup").asGroup;
	    this.red = root.GetChild("red").asImage;
	    this.jiantou = root.GetChild("jiantou").asImage;
	    this.proplist = root.GetChild("proplist").asList;
	    this.costList = root.GetChild("costList").asList;
	    this.listPos = root.GetChild("listPos").asList;
	    // success is read as a GRichTextField; a plain text field under this name would leave the
	    // field null.
	    this.success = root.GetChild("success").asRichTextField;
	    this.nowequipname = root.GetChild("nowequipname").asTextField;
	    this.title = root.GetChild("title").asTextField;
	    this.equipTitle = root.GetChild("equipTitle").asTextField;
	    // nowlevel, nextlevel, levelNow and levelNext are four distinct children, and each name is
	    // matched exactly, case included.
	    this.nowlevel = root.GetChild("nowlevel").asTextField;
	    this.nextlevel = root.GetChild("nextlevel").asTextField;
	    this.levelNow = root.GetChild("levelNow").asTextField;
	    this.levelNext = root.GetChild("levelNext").asTextField;
	    this.NoEquipTips = root.GetChild("NoEquipTips").asTextField;
    }
}
