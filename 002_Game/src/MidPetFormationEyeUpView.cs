/*
 * Binds the level-up panel for a formation eye: the ctMaxLv controller, a background label,
 * level-up and max buttons, a cost list, three tip fields and a level field.
 */
using FairyGUI;

public class MidPetFormationEyeUpView
{
    public Controller ctMaxLv;
    public GLabel viewBg;
    public GButton btnLvUp;
    public GButton btnLvMax;
    public GList cost;
    public GTextField tips1;
    public GTextField tips2;
    public GTextField tips3;
    public GTextField lv;
    public MidPetFormationEyeUpView(GComponent root)
    {
        // ctMaxLv is fetched with GetController, a lookup kept apart from the child lookups that
        // follow.
        ctMaxLv = root.GetController("ctMaxLv");
        viewBg = root.GetChild("viewBg").asLabel;
        btnLvUp = root.GetChild("btnLvUp").asButton;
        btnLvMax = root.GetChild("btnLvMax").asButton;
        cost = root.GetChild("cost").asList;
        tips1 = root.GetChild("tips1").asTextField;
        tips2 = root.GetChild("tips2").asTextField;
        tips3 = root.GetChild("tips3").asTextField;
        lv = root.GetChild("lv").asTextField;
    }
}
