/*
 * Lists the rank-range reward tiers of one reward type, chosen by the "reward" value passed to
 * OnShow. The ctReward tab picks a session from every fortress control config sorted by ID, and
 * the first two configs title the two tab buttons. OnRewardChanged reloads the tier list for the
 * chosen session, and OnRankPerRenderer draws one tier per row.
 */
using UnityEngine;
using System;
using FairyGUI;
using System.Collections.Generic;
using FairyGUI.Utils;

public class ChallengerRewardView : UIPanelBase
{
    private MidChallengerRewardView _uiMid;
    /// <summary>
    /// The tiers for the current session and reward type, or null when the session has none.
    /// </summary>
    List<ChallengerFortressRewardMeta> _rewardMetaList;
    EnumChallengerRewardsType rewardType;
    public override void OnInitUIMid()
    {
        _uiMid = new MidChallengerRewardView(view);
        InitBtnClose(_uiMid.btnMask);
    }
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _uiMid.rankPerList.itemRenderer = OnRankPerRenderer;
        _uiMid.ctReward.onChanged.Add(OnRewardChanged);
    }

    public override void OnShow(object obj = null)
    {
        // A GameData argument with a "reward" entry is required, and it is read as the reward
        // type.
        GameData data = (GameData)obj;
        rewardType = (EnumChallengerRewardsType)data["reward"];
        OnRewardChanged();
    }

    public void OnRewardChanged()
    {
        List<ChallengerFortressControlMeta> challengerFortressControlMetas = Singleton<ChallengerModel>.Instance.GetAllChallengerFortressControlCfg();
        if (_uiMid.ctReward.selectedIndex > challengerFortressControlMetas.Count)
        {
            _uiMid.rankPerList.numItems = 0;
            Logger.LogError("找不到对应场次信息");
            return;
        }
        ChallengerFortressControlMeta challengerFortressControlMeta;

        //避免排序出错
        challengerFortressControlMetas.Sort((ChallengerFortressControlMeta a, ChallengerFortressControlMeta b) =>
        {
            return a.ID.CompareTo(b.ID);
        });

        // Indexes 0 and 1 require at least two control configs.
        _uiMid.btntab1.title = challengerFortressControlMetas[0].Title;
        _uiMid.btntab2.title = challengerFortressControlMetas[1].Title;

        challengerFortressControlMeta = challengerFortressControlMetas[_uiMid.ctReward.selectedIndex];

        ChallengerFortressMeta challengerFortressMeta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerFortressDB, challengerFortressControlMeta.ID) as ChallengerFortressMeta;
        // When this session has no entry for the type, _rewardMetaList is cleared and the list
        // shows no rows.
        _rewardMetaList = null;
        if(challengerFortressMeta.RankRewardMetaDic.ContainsKey(rewardType))
        {
            _rewardMetaList = challengerFortressMeta.RankRewardMetaDic[rewardType];    
        }
    
        if (_rewardMetaList == null)
        {
            _uiMid.rankPerList.numItems = 0;
            return;
        }
        _uiMid.rankPerList.numItems = _rewardMetaList.Count;
    }

    private void OnRankPerRenderer(int index, GObject item)
    {
        if (_rewardMetaList == null)
        {
            return;
        }

        ChallengerFortressRewardMeta rewardMeta = _rewardMetaList[index];
        GComponent itemCom = item as GComponent;
        GTextField txtNo = itemCom.GetChild("txtNo").asTextField;
        GList itemList = itemCom.GetChild("itemList").asList;

        int[] rank = rewardMeta.Rank;
        // Rank holds the lowest and highest place of a tier. Equal bounds use the single-place
        // text, so [1,1] shows one place and [4,10] shows a range.
        if (rank[0] == rank[1])
        {
            txtNo.text = LanguageManager.GetFormat("Season_20", rank[0]);
        }
        else
        {
            txtNo.text = LanguageManager.GetFormat("Season_21", rank[0], rank[1]);
        }
        Singleton<UIHelper>.Instance.SetItemList(itemList, rewardMeta.Rewards);

    }


}
