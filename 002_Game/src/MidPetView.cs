/*
 * Binds the main pet panel: a ctPage controller, a bar, a background label, five page
 * sub-components and a tab list. The sub-components are held as plain GComponent, the same type
 * that the other view constructors here take as their root.
 */
using FairyGUI;

public class MidPetView
{
    public Controller ctPage;
    public GComponent bar;
    public GLabel imgBg;
    public GComponent propCom;
    public GComponent formationCom;
    public GComponent petEvolveCom;
    public GComponent petBookCom;
    public GComponent petAttackCom;
    public GList list_tab;
    public MidPetView(GComponent root)
    {
        ctPage = root.GetController("ctPage");
        bar = root.GetChild("bar").asCom;
        imgBg = root.GetChild("imgBg").asLabel;
        propCom = root.GetChild("propCom").asCom;
        formationCom = root.GetChild("formationCom").asCom;
        petEvolveCom = root.GetChild("petEvolveCom").asCom;
        petBookCom = root.GetChild("petBookCom").asCom;
        petAttackCom = root.GetChild("petAttackCom").asCom;
        list_tab = root.GetChild("list_tab").asList;
    }
}
