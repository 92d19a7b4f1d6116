/*
 * Looks up five named children of a FairyGUI component once and keeps them as typed fields: a
 * background label, two buttons, a reward list and a time text.
 */
using FairyGUI;

public class MidACRewardView
{
    public GLabel viewBg;
    public GButton btnTip;
    public GButton btnGetAll;
    public GList rewardList;
    public GTextField txtTime;

    public MidACRewardView(GComponent root)
    {
        viewBg = root.GetChild("viewBg").asLabel;
        btnTip = root.GetChild("btnTip").asButton;
        btnGetAll = root.GetChild("btnGetAll").asButton;
        rewardList = root.GetChild("rewardList").asList;
        txtTime = root.GetChild("txtTime").asTextField;
    }
}
