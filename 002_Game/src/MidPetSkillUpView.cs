/*
 * Binds the skill level-up panel; it has the same fields as MidPetFormationEyeUpView plus an icon
 * loader and a cost2 text field next to the cost list.
 */
using FairyGUI;

public class MidPetSkillUpView
{
    public Controller ctMaxLv;
    public GLabel viewBg;
    public GButton btnLvUp;
    public GButton btnLvMax;
    public GList cost;
    public GLoader icon;
    public GTextField tips1;
    public GTextField tips2;
    public GTextField tips3;
    public GTextField lv;
    public GTextField cost2;
    public MidPetSkillUpView(GComponent root)
    {
        ctMaxLv = root.GetController("ctMaxLv");
        viewBg = root.GetChild("viewBg").asLabel;
        btnLvUp = root.GetChild("btnLvUp").asButton;
        btnLvMax = root.GetChild("btnLvMax").asButton;
        cost = root.GetChild("cost").asList;
        // icon is a GLoader, so callers show an image by setting its url rather than by swapping
        // children.
        icon = root.GetChild("icon").asLoader;
        tips1 = root.GetChild("tips1").asTextField;
        tips2 = root.GetChild("tips2").asTextField;
        tips3 = root.GetChild("tips3").asTextField;
        lv = root.GetChild("lv").asTextField;
        cost2 = root.GetChild("cost2").asTextField;
    }
}
