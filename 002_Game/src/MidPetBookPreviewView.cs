/*
 * Binds a preview panel: a ctType controller, a background label, eleven skill buttons, two
 * formation lists, and the level and star text. The skill slots are separate fields, skillOwn plus
 * skill0 through skill9, so code that fills them by index has to map each index to its field
 * itself.
 */
using FairyGUI;

public class MidPetBookPreviewView
{
    public Controller ctType;
    public GLabel imgBg;
    public GButton skillOwn;
    /// <summary>
    /// Slot names start at zero, so skill0 is the first of the ten numbered slots and skill9 the
    /// last.
    /// </summary>
    public GButton skill0;
    public GButton skill1;
    public GButton skill2;
    public GButton skill3;
    public GButton skill4;
    public GButton skill5;
    public GButton skill6;
    public GButton skill7;
    public GButton skill8;
    public GButton skill9;
    public GList formationBg;
    public GList formationAttrList;
    public GTextField level;
    public GTextField textQuaStar;
    public MidPetBookPreviewView(GComponent root)
    {
        ctType = root.GetController("ctType");
        imgBg = root.GetChild("imgBg").asLabel;
        skillOwn = root.GetChild("skillOwn").asButton;
        skill0 = root.GetChild("skill0").asButton;
        skill1 = root.GetChild("skill1").asButton;
        skill2 = root.GetChild("skill2").asButton;
        skill3 = root.GetChild("skill3").asButton;
        skill4 = root.GetChild("skill4").asButton;
        skill5 = root.GetChild("skill5").asButton;
        skill6 = root.GetChild("skill6").asButton;
        skill7 = root.GetChild("skill7").asButton;
        skill8 = root.GetChild("skill8").asButton;
        skill9 = root.GetChild("skill9").asButton;
        formationBg = root.GetChild("formationBg").asList;
        formationAttrList = root.GetChild("formationAttrList").asList;
        level = root.GetChild("level").asTextField;
        textQuaStar = root.GetChild("textQuaStar").asTextField;
    }
}
