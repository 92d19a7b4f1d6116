/*
 * Binds the formation panel: a helper title label, nine pet slot labels, up and max buttons, a
 * helper attribute list and two text fields. The slots pet0 through pet7 are numbered from zero,
 * with petMain held apart from them, so code that places pets by index has to handle the main slot
 * separately.
 */
using FairyGUI;

public class MidPetFormationView
{
    public GLabel helpTitle;
    public GLabel pet0;
    public GLabel pet1;
    public GLabel pet2;
    public GLabel pet3;
    public GLabel pet4;
    public GLabel pet5;
    public GLabel pet6;
    public GLabel pet7;
    public GLabel petMain;
    public GButton btnUp;
    public GButton btnMax;
    public GList helpAttr;
    public GTextField eyeEff;
    public GTextField score;
    public MidPetFormationView(GComponent root)
    {
        helpTitle = root.GetChild("helpTitle").asLabel;
        pet0 = root.GetChild("pet0").asLabel;
        pet1 = root.GetChild("pet1").asLabel;
        pet2 = root.GetChild("pet2").asLabel;
        pet3 = root.GetChild("pet3").asLabel;
        pet4 = root.GetChild("pet4").asLabel;
        pet5 = root.GetChild("pet5").asLabel;
        pet6 = root.GetChild("pet6").asLabel;
        pet7 = root.GetChild("pet7").asLabel;
        petMain = root.GetChild("petMain").asLabel;
        btnUp = root.GetChild("btnUp").asButton;
        btnMax = root.GetChild("btnMax").asButton;
        helpAttr = root.GetChild("helpAttr").asList;
        eyeEff = root.GetChild("eyeEff").asTextField;
        score = root.GetChild("score").asTextField;
    }
}
