/*
 * Binds the reward panel's close button, list and title field, each looked up once by name.
 */
using FairyGUI;

public class MidRankingRewardView
{
    public GButton btnClose;
    public GList list;
    public GTextField title;
    public MidRankingRewardView(GComponent root)
    {
        btnClose = root.GetChild("btnClose").asButton;
        list = root.GetChild("list").asList;
        title = root.GetChild("title").asTextField;
    }
}
