/*
 * Binds a panel with three controllers, a stage sub-component, three toggle buttons, five skill
 * buttons, a confirm button, a selection sub-component and a cooldown text field. The toggles and
 * skill buttons are numbered from one, unlike the zero-based skill slots in MidPetBookPreviewView,
 * so a zero-based index must have one added before it is matched to these names.
 */
using FairyGUI;

public class MidPetContinuousAttackView
{
    public Controller ctpage;
    public Controller cSel;
    public Controller cskill;
    public GComponent stageCom;
    public GButton btnToggle1;
    public GButton btnToggle2;
    public GButton btnToggle3;
    public GButton btnSkill1;
    public GButton btnSkill2;
    public GButton btnSkill3;
    public GButton btnSkill4;
    public GButton btnSkill5;
    public GButton btnOk;
    public GComponent selView;
    public GTextField cdTime;
    public MidPetContinuousAttackView(GComponent root)
    {
        ctpage = root.GetController("ctpage");
        cSel = root.GetController("cSel");
        cskill = root.GetController("cskill");
        // stageCom and selView are held as plain GComponent references, and their own children are
        // not bound here.
        stageCom = root.GetChild("stageCom").asCom;
        btnToggle1 = root.GetChild("btnToggle1").asButton;
        btnToggle2 = root.GetChild("btnToggle2").asButton;
        btnToggle3 = root.GetChild("btnToggle3").asButton;
        btnSkill1 = root.GetChild("btnSkill1").asButton;
        btnSkill2 = root.GetChild("btnSkill2").asButton;
        btnSkill3 = root.GetChild("btnSkill3").asButton;
        btnSkill4 = root.GetChild("btnSkill4").asButton;
        btnSkill5 = root.GetChild("btnSkill5").asButton;
        btnOk = root.GetChild("btnOk").asButton;
        selView = root.GetChild("selView").asCom;
        cdTime = root.GetChild("cdTime").asTextField;
    }
}
