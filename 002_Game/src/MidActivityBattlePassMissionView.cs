/*
 * Wraps a FairyGUI component, resolving its page controller, close button and four lists by name
 * in the constructor, so callers can switch pages and fill the daily, week and season lists
 * through plain fields.
 */
using FairyGUI;

public class MidActivityBattlePassMissionView
{
    public Controller cPage;
    public GButton btnClose;
    public GList btnList;
    public GList dailyContentList;
    public GList weekContentList;
    public GList seasonContentList;

    public MidActivityBattlePassMissionView(GComponent root)
    {
        cPage = root.GetController("cPage");
        btnClose = root.GetChild("btnClose").asButton;
        btnList = root.GetChild("btnList").asList;
        dailyContentList = root.GetChild("dailyContentList").asList;
        weekContentList = root.GetChild("weekContentList").asList;
        seasonContentList = root.GetChild("seasonContentList").asList;
    }
}
