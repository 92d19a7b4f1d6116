/*
 * Binds the gift panel's one list child, looked up by the name listItems.
 */
using FairyGUI;

public class MidPointGiftView
{
    public GList listItems;
    public MidPointGiftView(GComponent root)
    {
        listItems = root.GetChild("listItems").asList;
    }
}
