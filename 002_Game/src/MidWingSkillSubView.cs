/*
 * Caches a FairyGUI component's msgCom child and two lists, skillList and skillTree, found by name
 * at construction.
 */
using FairyGUI;

public class MidWingSkillSubView
{
	public FairyGUI.GComponent msgCom;
	public FairyGUI.GList skillList;
	public FairyGUI.GList skillTree;

    public MidWingSkillSubView(GComponent root)
    {
	    this.msgCom = root.GetChild("msgCom").asCom;
	    this.skillList = root.GetChild("skillList").asList;
	    this.skillTree = root.GetChild("skillTree").asList;
    }
}
