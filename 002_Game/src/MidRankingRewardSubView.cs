/*
 * Binds a close button, a list and a title field, the same three child names that
 * MidRankingRewardView binds.
 */
using FairyGUI;

public class MidRankingRewardSubView
{
    public GButton btnClose;
    public GList list;
    public GTextField title;
    public MidRankingRewardSubView(GComponent root)
    {
        btnClose = root.GetChild("btnClose").asButton;
        list = root.GetChild("list").asList;
        title = root.GetChild("title").asTextField;
    }
}
