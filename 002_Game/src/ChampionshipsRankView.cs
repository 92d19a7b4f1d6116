/*
 * Championship ranking panel with three tabs chosen by the ctRankType controller: match bracket,
 * score ranking and support ranking. Every tab change runs UpdateUI. UpdateUI refreshes the reward
 * strip, then either shows the embedded bracket view or redraws the cached ranking list and asks
 * the server for a fresh one. The reply arrives through RankOnrankAck in UpdateRank, which stores
 * it by rank id and redraws only if its tab is still selected. The bracket view is built once on
 * the match-detail component and is hidden together with the panel.
 */
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using NetCmd;

public class ChampionshipsRankView : UIPanelBase
{
    private MidChampionshipsRankView _uiMid;
    /// <summary>
    /// Both caches start empty, so a ranking tab shows the no-data state until the server's first
    /// reply arrives.
    /// </summary>
    private List<RankDataInfo> _scoreRankData = new List<RankDataInfo>();
    private List<RankDataInfo> _supportData = new List<RankDataInfo>();

    private ChampionMatchInfoView _matchInfoView;
    private bool hideQuit;

    public override void OnInitUIMid()
    {
        _uiMid = new MidChampionshipsRankView(view);
        _matchInfoView = new ChampionMatchInfoView();
        // The bracket view lives inside this panel's comMatchDetail component instead of opening
        // as a panel of its own.
        _matchInfoView.Awake(_uiMid.comMatchDetail, null, null);
        _uiMid.rankList.itemRenderer = OnRankItemRender;
        _uiMid.rankList.onClickItem.Set(OnClickRankItem);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);
        _uiMid.ctRankType.onChanged.Add(UpdateUI);
        _uiMid.btnPreview.onClick.Add(OnClickPreView);
        _uiMid.btnTips.onClick.Add(() => { ToolManager.Instance.ShowInterfaceHelpById("Championship_tips4"); });
    }

    public override void OnShow(object obj = null)
    {
        // An int argument preselects a tab; any other argument keeps the tab that was selected
        // before.
        if (obj is int)
        {
            int ctrId = (int)obj; 
            _uiMid.ctRankType.selectedIndex = ctrId;
        }
        UpdateUI();
    }

    public void UpdateUI(object obj = null)
    {
        // The title shows the model's old-time seconds converted to a date-time string.
        _uiMid.txtViewTitle.text = TimeManager.Instance.ConvertToDateTimeStr(ChampionshipsModel.Instance.GerOldTimeSec());
        EnumCtRankType enumCtRankType = (EnumCtRankType)_uiMid.ctRankType.selectedIndex;
        UpdateReward();
        switch (enumCtRankType)
        {
            case EnumCtRankType.match:
                UpdateMatchInfo();
                break;
            case EnumCtRankType.score:
                UpdateScoreRank();
                // The cached list is drawn first, then replaced when UpdateRank receives the reply
                // to this request.
                ReqRankData();
                break;
            case EnumCtRankType.support:
                UpdateSupportRank();
                ReqRankData();
                break;
        }
    }

    private void UpdateMatchInfo()
    {
        _matchInfoView.Show();
    }

    private void UpdateScoreRank()
    {
        // Page 1 of ctHasData shows the list and page 0 the empty state.
        if (_scoreRankData.Count > 0)
        {
            _uiMid.ctHasData.selectedIndex = 1;
        }
        else
        {
            _uiMid.ctHasData.selectedIndex = 0;
        }

        _uiMid.rankList.numItems = _scoreRankData.Count;
        if (_scoreRankData.Count > 0)
        {
            // Scrolls back to the first row on each redraw.
            _uiMid.rankList.ScrollToView(0);
        }
    }

    private void UpdateSupportRank()
    {
        if (_supportData.Count > 0)
        {
            _uiMid.ctHasData.selectedIndex = 1;
        }
        else
        {
            _uiMid.ctHasData.selectedIndex = 0;
        }

        _uiMid.rankList.numItems = _supportData.Count;
        if (_supportData.Count > 0)
        {
            _uiMid.rankList.ScrollToView(0);
        }
    }

    private void UpdateReward()
    {
        var ctRankType = (EnumCtRankType)_uiMid.ctRankType.selectedIndex;
        var curSeasonChampionshipMeta = ChampionshipsModel.Instance.GetCurSeasonChampionshipMeta();
        var rankDao = (CommonRankingDao)DaoManager.Instance.GetDao(DBName.CommonRankingDB);
        CommonRankingMeta curRankingMeta = null;
        // The score and support tabs both read the season's RankRewardId, while the match tab
        // reads RoundRewardId. Only the first matching reward row is shown.
        switch (ctRankType)
        {
            case EnumCtRankType.support:
            {
                var rankMeta = rankDao.QueryAllByRewardId(curSeasonChampionshipMeta.RankRewardId);
                curRankingMeta = rankMeta.Count > 0 ? rankMeta[0] : null;
                break;
            }
            case EnumCtRankType.score:
            {
                var rankMeta = rankDao.QueryAllByRewardId(curSeasonChampionshipMeta.RankRewardId);
                curRankingMeta = rankMeta.Count > 0 ? rankMeta[0] : null;
                break;
            }
            case EnumCtRankType.match:
            {
                var rankMeta = rankDao.QueryAllByRewardId(curSeasonChampionshipMeta.RoundRewardId);
                curRankingMeta = rankMeta.Count > 0 ? rankMeta[0] : null;
                break;
            }
        }

        // With no reward row, the reward list keeps whatever it showed before.
        if (curRankingMeta == null)
        {
            return;
        }

        var tipData = ToolManager.Instance.ConvertStringToItemInfoList(curRankingMeta.Reward);
        UIHelper.Instance.SetItemList(_uiMid.rewardList, tipData);
    }
    
    private void OnClickPreView(EventContext context)
    {
        UIMgr.Instance.ShowPanel(UIDefine.ChampionshipsRewardView, 0, false, (EnumCtRankType)_uiMid.ctRankType.selectedIndex);
    }

    private void ReqRankData()
    {
        var rankId = 0;
        // Index 1 requests rank 20301 and index 2 requests 20302, the same pairing UpdateRank uses
        // for the score and support caches. The match tab requests nothing.
        if (_uiMid.ctRankType.selectedIndex == 1)
        {
            rankId = 20301;
        }
        else if (_uiMid.ctRankType.selectedIndex == 2)
        {
            rankId = 20302;
        }

        if (rankId != 0)
        {
            RankingModule.Instance.SendGetCommonRankingReq(rankId, 1);
        }
    }

    private void UpdateRank(object obj)
    {
        if (obj == null)
        {
            return;
        }

        var rankInfo = (GeneralRankListInfo)obj;
        // Replies are told apart by rank id. A null items list is stored as an empty list, so the
        // redrawn list gets 0 rows.
        if (rankInfo.rank_id == 20302)
        {
            _supportData = rankInfo.items == null ? new List<RankDataInfo>() : rankInfo.items;
            // Redraws only if the support tab is still selected; otherwise the data waits in the
            // cache for the next tab switch.
            if (_uiMid.ctRankType.selectedIndex == 2)
            {
                UpdateSupportRank();
            }
        }
        else if (rankInfo.rank_id == 20301)
        {
            _scoreRankData = rankInfo.items == null ? new List<RankDataInfo>() : rankInfo.items;
            if (_uiMid.ctRankType.selectedIndex == 1)
            {
                UpdateScoreRank();
            }
        }
    }

    private void OnRankItemRender(int index, GObject item)
    {
        // The row index is stored as the item's data.
        item.asLabel.data = index;
        var rankItem = item as GComponent;
        var txtRankIndex = rankItem.GetChild("txtRank").asTextField;
        var txtPlayerName = rankItem.GetChild("txtPlayerName").asTextField;
        var txtCapacity = rankItem.GetChild("txtCapacity").asTextField;
        var txtLv = rankItem.GetChild("txtLv").asTextField;
        var txtGuild = rankItem.GetChild("txtGuild").asTextField;
        var txtScore = rankItem.GetChild("txtScore").asTextField;
        var ctNo = rankItem.GetController("ctNo");
        RankDataInfo rankInfo = null;
        var isSupport = false;
        // The selected tab decides which cache the index reads. On the match tab rankInfo stays
        // null and the row is left as it was.
        if (2 == _uiMid.ctRankType.selectedIndex)
        {
            rankInfo = _supportData[index];
            isSupport = true;
        }
        else if (1 == _uiMid.ctRankType.selectedIndex)
        {
            rankInfo = _scoreRankData[index];
        }
        if (rankInfo==null)
        {
            return;
        }

        txtPlayerName.text = rankInfo.name;
        txtCapacity.text = rankInfo.scoring;
        txtLv.text = rankInfo.level.ToString();
        // Support rows show the guild name, while score rows show the team number offset by 1000;
        // for example, team_name "7" shows as "T.1007".
        txtGuild.text = isSupport ? rankInfo.guild_name : $"T.{1000 + int.Parse(rankInfo.team_name)}";
        txtScore.text = rankInfo.k1;
        txtRankIndex.text = rankInfo.no.ToString();

        // Ranks 1 to 3 pick pages 0 to 2 (rank 2 gives page 1); any other rank uses page 3.
        if (rankInfo.no <= 3)
        {
            ctNo.selectedIndex = rankInfo.no - 1;
        }
        else
        {
            ctNo.selectedIndex = 3;
        }
    }

    private void OnClickRankItem(EventContext context)
    {
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.RankOnrankAck, UpdateRank);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.RankOnrankAck, UpdateRank);
    }

    public override void OnHide()
    {
        // Hides the embedded bracket view along with the panel.
        _matchInfoView.Hide();
    }
}
