/*
 * Binds the details panel: a background label, the petCom sub-component, a gain button, skill and
 * attribute lists, and a name text field, all resolved once at construction.
 */
using FairyGUI;

public class MidPetDetailsView
{
    public GLabel imgBg;
    public GComponent petCom;
    public GButton btnGain;
    public GList skillList;
    public GList attList;
    public GTextField name;
    public MidPetDetailsView(GComponent root)
    {
        imgBg = root.GetChild("imgBg").asLabel;
        petCom = root.GetChild("petCom").asCom;
        btnGain = root.GetChild("btnGain").asButton;
        skillList = root.GetChild("skillList").asList;
        attList = root.GetChild("attList").asList;
        name = root.GetChild("name").asTextField;
    }
}
