/*
 * Gathers the ctPage controller, a background label, six sub-view components and a tab list from
 * one FairyGUI root by name when constructed.
 */
using FairyGUI;

public class MidWingMainView
{
	public FairyGUI.Controller ctPage;
	public FairyGUI.GLabel comBg;
	public FairyGUI.GComponent wingDevelopmentSubView;
	public FairyGUI.GComponent tabSkillCom;
	public FairyGUI.GComponent wingBookSubView;
	public FairyGUI.GComponent wingLusterSubView;
	public FairyGUI.GComponent wingPosResonanceView;
	public FairyGUI.GComponent wingPosUpstarSubView;
	public FairyGUI.GList list_tab;

    public MidWingMainView(GComponent root)
    {
	    this.ctPage = root.GetController("ctPage");
	    // comBg is read with asLabel, so the child must be a GLabel or the field stays null.
	    this.comBg = root.GetChild("comBg").asLabel;
	    this.wingDevelopmentSubView = root.GetChild("wingDevelopmentSubView").asCom;
	    this.tabSkillCom = root.GetChild("tabSkillCom").asCom;
	    this.wingBookSubView = root.GetChild("wingBookSubView").asCom;
	    this.wingLusterSubView = root.GetChild("wingLusterSubView").asCom;
	    this.wingPosResonanceView = root.GetChild("wingPosResonanceView").asCom;
	    this.wingPosUpstarSubView = root.GetChild("wingPosUpstarSubView").asCom;
	    // list_tab is kept only if the child is a GList.
	    this.list_tab = root.GetChild("list_tab").asList;
    }
}
