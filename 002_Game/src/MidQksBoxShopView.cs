/*
 * Binds the box shop panel's background label, money bar sub-component, tab list and item list,
 * each resolved once by name.
 */
using FairyGUI;

public class MidQksBoxShopView
{
    public GLabel viewBg;
    public GComponent comMoneyBar;
    public GList listTab;
    public GList listItems;
    public MidQksBoxShopView(GComponent root)
    {
        viewBg = root.GetChild("viewBg").asLabel;
        comMoneyBar = root.GetChild("comMoneyBar").asCom;
        listTab = root.GetChild("listTab").asList;
        listItems = root.GetChild("listItems").asList;
    }
}
