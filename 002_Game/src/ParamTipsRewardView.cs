/*
 * Carries the arguments for a reward tip: a title, two item lists, where the tip came from,
 * whether to show the first-kill flag, and a times count that defaults to 1.
 */
using FairyGUI;
using System.Collections.Generic;

public class ParamTipsRewardView
{
    public string title;
    public List<ItemInfo> listItem;
    public List<ItemInfo> listItem2;
    public TipFrom tipFrom;
    public bool showFirstKill;
    public int rewardTimes;

    public ParamTipsRewardView(string _title, List<ItemInfo> _listItem, List<ItemInfo> _listItem2 = null, TipFrom _from = TipFrom.Normal, bool firstKill = false, int times = 1)
    {
        this.title = _title;
        this.listItem = _listItem;
        this.listItem2 = _listItem2;
        this.tipFrom = _from;
        this.showFirstKill = firstKill;
        this.rewardTimes = times;
    }
}
