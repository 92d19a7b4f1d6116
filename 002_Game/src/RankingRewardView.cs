/*
 * Lists the rank-range rewards for one reward ID. OnShow takes the ID from a
 * ParamRankingRewardView argument and queries its rows. Each list item then shows one row's rank
 * range and its reward items.
 */
using System;
using System.Collections.Generic;
using FairyGUI;

public class ParamRankingRewardView
{
    public int rewardId;

    public ParamRankingRewardView(int _rewardId)
    {
        rewardId = _rewardId;
    }
}

public class RankingRewardView : UIPanelBase
{
    #region UI

    private MidRankingRewardView _uiMid;

    #endregion

    private int _rewardId;
    private List<RankingRewardMeta> rankingRewardMetas;

    public override void OnInitUIMid()
    {
        _uiMid = new MidRankingRewardView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);
        _uiMid.list.itemRenderer = OnItemRender;
    }

    /// <summary>
    /// With an argument of another type, or no rows for the ID, numItems is left as it was.
    /// </summary>
    public override void OnShow(int pageIdx, object obj = null)
    {
        var param = obj as ParamRankingRewardView;
        if (param != null)
        {
            _rewardId = param.rewardId;
            rankingRewardMetas = Singleton<DaoManager>.Instance.GetDao<RankingRewardDao>(DBName.RankingRewardDB)
                .QueryAllByRewardId(_rewardId);
            if (rankingRewardMetas != null && rankingRewardMetas.Count > 0)
            {
                _uiMid.list.numItems = rankingRewardMetas.Count;
            }
        }
    }

    private void OnItemRender(int index, GObject item)
    {
        GComponent com = item.asCom;
        com.data = index;
        Controller c = com.GetController("ctRank");
        // The first three list positions get controller states 0 to 2, and later positions share
        // state 3; this follows list position, not TopRanking.
        if (index < 3)
        {
            c.selectedIndex = index;
        }
        else
        {
            c.selectedIndex = 3;
        }

        var textRank = com.GetChild("name") as GTextField;
        RankingRewardMeta meta = rankingRewardMetas[index];
        var start = meta.TopRanking;
        var end = meta.LowRanking;
        textRank.text = LanguageManager.GetFormat("RankingView_3", start, end);
        // Reward holds "id:count" entries separated by '|'. Entry i fills child i of the item's
        // list, and the code never sets numItems, so those children must already exist.
        string[] items = meta.Reward.Split("|");
        GList giftsList = com.GetChild("list") as GList;
        int i = 0;
        foreach (string strItem in items)
        {
            int id = System.Convert.ToInt32(strItem.Split(":")[0]);
            int count = System.Convert.ToInt32(strItem.Split(":")[1]);
            (giftsList.GetChildAt(i).asCom as CommonItemCom).SetData(id, count);
            i++;
        }
    }
}
