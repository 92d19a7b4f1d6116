/*
 * Binds the single list child of a gain panel, found under the name list.
 */
using FairyGUI;

public class MidPetGainView
{
    public GList list;
    public MidPetGainView(GComponent root)
    {
        list = root.GetChild("list").asList;
    }
}
