/*
 * Holds references to five named children of a FairyGUI component: msgCom and moneyBar as
 * components, btnReset as a button, and the skillList and skillTree lists, all fetched in the
 * constructor.
 */
using FairyGUI;

public class MidWingSkillTreeView
{
	public FairyGUI.GComponent msgCom;
	public FairyGUI.GButton btnReset;
	public FairyGUI.GComponent moneyBar;
	public FairyGUI.GList skillList;
	public FairyGUI.GList skillTree;

    public MidWingSkillTreeView(GComponent root)
    {
	    this.msgCom = root.GetChild("msgCom").asCom;
	    this.btnReset = root.GetChild("btnReset").asButton;
	    this.moneyBar = root.GetChild("moneyBar").asCom;
	    this.skillList = root.GetChild("skillList").asList;
	    this.skillTree = root.GetChild("skillTree").asList;
    }
}
