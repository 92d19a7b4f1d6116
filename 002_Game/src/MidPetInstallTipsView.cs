/*
 * Holds the tips panel's one list child, looked up by the name list.
 */
using FairyGUI;

public class MidPetInstallTipsView
{
    public GList list;
    public MidPetInstallTipsView(GComponent root)
    {
        list = root.GetChild("list").asList;
    }
}
