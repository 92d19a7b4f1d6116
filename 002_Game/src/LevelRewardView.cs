/*
 * Builds a level gift list from every row of the level gift table, tags each row with its claim
 * status, sorts the rows and renders them into a virtual FairyGUI list. InitData fills
 * RewardsStateInfos once at creation, and OnLevelRewardRender reads it by index. The list order
 * stays fixed until the panel is recreated, while each cell's status controller is asked again
 * from the sign-in module on every render.
 */
using FairyGUI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using HotUpdate.Scripts.Modules;

public class RewardsStateInfo
{
    public LevelGiftMeta LevelGiftMeta;

    public List <int[]> rewardsData;

    /// <summary>
    /// 奖励领取状态
    ///选中状态（ 0可领取，1不可领取，2已领取）
    /// </summary>
    public int States;//  0可领取，1不可领取，2已领取
}

public class LevelRewardView : UIPanelBase
{

    List<RewardsStateInfo> RewardsStateInfos = new List<RewardsStateInfo>();
    private LevelGiftDao _levelGiftDao;
    GList m_listLevelReward;
    public override void OnCreate(object obj = null)
    {
        m_listLevelReward = view.GetChild("listLevelReward").asList;
        m_listLevelReward.SetVirtual();
        m_listLevelReward.itemRenderer = OnLevelRewardRender;
        InitData();
    }
    private void InitData()
    {
        _levelGiftDao = DaoManager.Instance.GetDao<LevelGiftDao>(DBName.LevelGiftDB);
        // A missing or empty table leaves the list's item count unset.
        if (_levelGiftDao != null && _levelGiftDao._dictData.Count > 0)
        {
            foreach (var item in _levelGiftDao._dictData)
            {
                var limtLv = item.Value.LevelLimit;

                int status = SignInModule.Instance.JudgeLevelRewardStatus(limtLv);
                RewardsStateInfo rewardsStateInfo = new RewardsStateInfo();
                rewardsStateInfo.States = status;
                rewardsStateInfo.LevelGiftMeta = item.Value;
                rewardsStateInfo.rewardsData = ToolManager.Instance.SpiltAwardsString(item.Value.Reward);
                RewardsStateInfos.Add(rewardsStateInfo);

            }
            // Orders by status (0, 1, 2), then by level limit: rows (lv10, 2), (lv5, 1), (lv20,
            // 0), (lv15, 0) end up as lv15, lv20, lv5, lv10.
            RewardsStateInfos = RewardsStateInfos.OrderBy(
        tempMeta => tempMeta.States
        ).ThenBy(
            tempMeta => tempMeta.LevelGiftMeta.LevelLimit
        ).ToList();
            m_listLevelReward.numItems = RewardsStateInfos.Count;
        }
    }

    private void OnLevelRewardRender(int index, GObject item)
    {
        var rewardStatusInfo = RewardsStateInfos[index];

        // The list is virtual, so cells are recycled; a fresh wrapper is built on each render, and
        // the status is queried again instead of using the stored States.
        MidLevelRewardItem ui = new MidLevelRewardItem(item.asCom);
        int limtLv = rewardStatusInfo.LevelGiftMeta.LevelLimit;
        ui.title.text = string.Format(LanguageManager.Get("Global_Lv"), limtLv);
        int status = SignInModule.Instance.JudgeLevelRewardStatus(limtLv);
        ui.Status.selectedIndex = status;
        ui.rewardList.data = rewardStatusInfo.rewardsData;
        ui.rewardList.itemRenderer = OnRewardRender;
        ui.rewardList.numItems = rewardStatusInfo.rewardsData.Count;
    }

    private void OnRewardRender(int index, GObject item)
    {
        if(item.parent as GList != null)
        {
            var data = ((GList)item.parent).data;
        }
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        Debug.Log("打开等级奖励");
    }
}
