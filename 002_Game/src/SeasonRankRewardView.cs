/*
 * Shows the reward tables for one season ranking, chosen by the RankType passed to OnShow.
 * InitRewardShow finds the nearest jiesuan stage, loads that stage's SeasonRewardMeta rows for the
 * ranking and fills either the guild list or the personal list. The ctRankType controller switches
 * pages: 0 for the guild list, 1 for the personal list, and 2 for a per-rank contribution list
 * reached from a guild row. Pages 1 and 2 share rankPerList, so OnItemRender reads _rewardMetas or
 * _guildRewardMetas depending on _rankType. The mask button closes the panel from pages 0 and 1
 * and goes back to page 0 from page 2.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using Proto;
using UnityEngine;
using static Constant;
using static PropertyData;

public class SeasonRankRewardView : UIPanelBase
{
    private MidSeasonRankRewardView _uiMid;
    private List<SeasonRewardMeta> _rewardMetas = new List<SeasonRewardMeta>();
    /// <summary>
    /// Filled only by a guild row's button and shown on page 2 through rankPerList.
    /// </summary>
    private List<ContributionRewardMeta> _guildRewardMetas = new List<ContributionRewardMeta>();
    private RankType _rankType;
    private bool _isFinalJiesuan;
    private CommmonBgCom2 _commmonBgCom2;

    public override void OnInitUIMid()
    {
        _uiMid = new MidSeasonRankRewardView(view);
    }

    public override void OnCreate(object obj = null)
    {
        _commmonBgCom2 = _uiMid.bg as CommmonBgCom2;
        _commmonBgCom2.Init(this);

        _uiMid.rankPerList.itemRenderer = OnItemRender;
        _uiMid.rankGuildList.itemRenderer = OnGuildItemRender;

        InitMaskLayer();
        _uiMid.btnMask.onClick.Set(OnClickBtnMask);
        _uiMid.btnTip.onClick.Set(() =>
        {
            ToolManager.Instance.ShowInterfaceHelpById("Season_Tip4");
        });
    }

    private void OnClickBtnMask()
    {
        // Page 2 is a drill-down from the guild list, so the mask steps back to it instead of
        // closing the panel.
        if (_uiMid.ctRankType.selectedIndex == 0 || _uiMid.ctRankType.selectedIndex == 1)
        {
            Hide();
        } else
        {
            _uiMid.ctRankType.selectedIndex = 0;
        }
    }

    private void OnItemRender(int index, GObject item)
    {
        // A guild ranking only reaches rankPerList through the page 2 drill-down, so guild mode
        // reads the contribution rows and other modes read the season rows.
        int[] rank = _rankType == RankType.SeasonGuild ? _guildRewardMetas[index].Rank : _rewardMetas[index].Rank;
        string reward = _rankType == RankType.SeasonGuild ? _guildRewardMetas[index].Reward : _rewardMetas[index].Reward;
        GComponent com = item as GComponent;
        GTextField labNum = com.GetChild("txtNo").asTextField;
        GList itemList = com.GetChild("itemList").asList;
        // Rank is an inclusive pair: [3,3] shows the single-rank text "Season_20" with 3, and
        // [4,10] shows the range text "Season_21" with 4 and 10.
        if (rank[0] == rank[1])
        {
            labNum.text = LanguageManager.GetFormat("Season_20", rank[0]);
        }
        else
        {
            labNum.text = LanguageManager.GetFormat("Season_21", rank[0], rank[1]);
        }
        List<ItemInfo> itemInfos = ToolManager.Instance.ConvertStringToItemInfoList(reward);
        UIHelper.Instance.SetItemList(itemList, itemInfos);
    }

    private void OnGuildItemRender(int index, GObject item)
    {
        // Guild rows come from the season reward rows loaded by InitRewardShow for
        // RankType.SeasonGuild.
        SeasonRewardMeta rewardData = _rewardMetas[index];

        GComponent com = (GComponent)item;
        GTextField labNum = com.GetChild("txtNo").asTextField;

        CommonItemCom itemPresident = com.GetChild("itemPresident").asCom as CommonItemCom;
        CommonItemCom itemOfficial = com.GetChild("itemOfficial").asCom as CommonItemCom;

        GButton btnShowRank = com.GetChild("btnShowRank").asButton;

        // The first three rows get their own controller states 0, 1 and 2, and every later row
        // shares state 3.
        com.GetController("ctIndex").selectedIndex = index < 3 ? index : 3;

        // Set replaces any earlier handler, so a recycled row item keeps one click action, bound
        // to the rewardData of its current index.
        btnShowRank.onClick.Set(() =>
        {
            ContributionRewardDao contributionRewardDao = DaoManager.Instance.GetDao(DBName.ContributionRewardDB) as ContributionRewardDao;
            // Loads the contribution rewards tied to this rank bracket and shows them on page 2 in
            // rankPerList, which then renders through OnItemRender in guild mode.
            _guildRewardMetas = contributionRewardDao.QueryByRewardId(rewardData.ContributionrewardID);
            _uiMid.ctRankType.selectedIndex = 2;
            _uiMid.rankPerList.numItems = _guildRewardMetas.Count;
            string rankStr;
            // The title uses the bare rank for a single rank, such as "3", and a dashed range,
            // such as "4-10", for a bracket.
            if (rewardData.Rank[0] == rewardData.Rank[1])
            {
                rankStr = rewardData.Rank[0].ToString();
            }
            else
            {
                rankStr = $"{rewardData.Rank[0]}-{rewardData.Rank[1]}";
            }
            _uiMid.txtTitle.text = LanguageManager.GetFormat("Season_43", rankStr);
        });
        
        if (rewardData.Rank[0] == rewardData.Rank[1])
        {
            labNum.text = LanguageManager.GetFormat("Season_20", rewardData.Rank[0]);
        }
        else
        {
            labNum.text = LanguageManager.GetFormat("Season_21", rewardData.Rank[0], rewardData.Rank[1]);
        }
        // Reward holds two ';'-separated halves, each shaped like "<prefix>|<items>". The part
        // after '|' in the first half feeds itemPresident and the part after '|' in the second
        // half feeds itemOfficial. Each half shows only its first parsed item.
        string[] rewardArray = rewardData.Reward.Split(';');
        string[] rewardItemArray = rewardArray[0].Split("|");
        string[] presidentRewardArray = rewardArray[1].Split("|");

        List<ItemInfo> presentItemInfos = ToolManager.Instance.ConvertStringToItemInfoList(rewardItemArray[1], ",", ":", true);
        List<ItemInfo> officialItemInfos = ToolManager.Instance.ConvertStringToItemInfoList(presidentRewardArray[1], ",", ":", true);

        itemPresident.SetData(presentItemInfos[0].itemId, presentItemInfos[0].itemCount,
            presentItemInfos[0].itemBind);
        itemPresident.AddClickShowTip();

        itemOfficial.SetData(officialItemInfos[0].itemId, officialItemInfos[0].itemCount,
            officialItemInfos[0].itemBind);
        itemOfficial.AddClickShowTip();
    }

    
    public override void OnShow(object obj = null)
    {
        // The caller must pass a RankType, because the unboxing cast throws on null or on another
        // type.
        _rankType = (RankType)obj;
        InitRewardShow();
    }

    private void InitRewardShow()
    {
        SeasonStageMeta nearestJiesuanStage = SeasonModel.Instance.GetNearestJiesuanStage();

        // Decides whether the labels use the final jiesuan texts ("Season_45" and "Season_57") or
        // the regular ones ("Season_44" and "Season_56").
        _isFinalJiesuan = SeasonModel.Instance.GetIsLastJiesuanStage(nearestJiesuanStage.SeasonstageId);


        string jiesuanTime = _isFinalJiesuan ? LanguageManager.Get("Season_45") : LanguageManager.Get("Season_44");

        _uiMid.txtJiesuanType.text = _isFinalJiesuan ? LanguageManager.Get("Season_57") : LanguageManager.Get("Season_56");

        if (_rankType == RankType.SeasonGuild)
        {
            // The guild page sets no txtTitle here. A row button sets the title when page 2 opens.
            _uiMid.ctRankType.selectedIndex = 0;
            SeasonRewardDao seasonRewardDao = DaoManager.Instance.GetDao(DBName.SeasonRewardDB) as SeasonRewardDao;
            _rewardMetas = seasonRewardDao.QueryByRankType(nearestJiesuanStage.RewardId, (int)RankType.SeasonGuild);

            _uiMid.rankGuildList.numItems = _rewardMetas.Count;
        } else if (_rankType == RankType.SeasonPVP)
        {
            _uiMid.ctRankType.selectedIndex = 1;
            SeasonRewardDao seasonRewardDao = DaoManager.Instance.GetDao(DBName.SeasonRewardDB) as SeasonRewardDao;
            _rewardMetas = seasonRewardDao.QueryByRankType(nearestJiesuanStage.RewardId, (int)RankType.SeasonPVP);

            _uiMid.rankPerList.numItems = _rewardMetas.Count;
            _uiMid.txtTitle.text = LanguageManager.GetFormat("Season_47", jiesuanTime);
        }
        else if (_rankType == RankType.SeasonPVE)
        {
            // PVE shares page 1 and rankPerList with PVP and differs only in the queried rank type
            // and the title key.
            _uiMid.ctRankType.selectedIndex = 1;
            SeasonRewardDao seasonRewardDao = DaoManager.Instance.GetDao(DBName.SeasonRewardDB) as SeasonRewardDao;
            _rewardMetas = seasonRewardDao.QueryByRankType(nearestJiesuanStage.RewardId, (int)RankType.SeasonPVE);

            _uiMid.rankPerList.numItems = _rewardMetas.Count;
            _uiMid.txtTitle.text = LanguageManager.GetFormat("Season_48", jiesuanTime);
        }
    }

    
    public override void OnHide()
    {
        // Clears both lists, so a stale drill-down list is not left for rankPerList when the panel
        // is shown again.
        _rewardMetas.Clear();
        _guildRewardMetas.Clear();
    }
}
