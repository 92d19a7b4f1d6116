/*
 * Holds the award panel's ctType controller, background label and list, each resolved by name at
 * construction.
 */
using FairyGUI;

public class MidPetBookAwardView
{
    public Controller ctType;
    public GLabel imgBg;
    public GList list;
    public MidPetBookAwardView(GComponent root)
    {
        ctType = root.GetController("ctType");
        imgBg = root.GetChild("imgBg").asLabel;
        list = root.GetChild("list").asList;
    }
}
