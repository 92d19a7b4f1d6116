/*
 * Shows the challenger fortress rankings as a tabbed panel whose page is driven by the ctRankType
 * controller: a week tab, a team tab, a player tab and a settlement result tab. OnShow can
 * preselect the tab, the result state and an exit countdown from a GameData argument, then
 * UpdateUI runs again on every tab switch. For the team and player tabs it sends a ranking request
 * and shows the first reward tier; the reply comes back through the RankOnrankAck listener into
 * UpdateRank, which caches it by ranking id. The team and player tabs share personalRankList, so
 * its renderer reads the current tab to pick which cached list to draw.
 */
using UnityEngine;
using FairyGUI;
using System.Collections.Generic;
using FairyGUI.Utils;

public class ChallengerRankView : UIPanelBase
{
    /// <summary>
    /// Casts from ctRankType.selectedIndex rely on this order matching the controller pages: Week
    /// 0, Team 1, Player 2, Result 3.
    /// </summary>
    private enum EnumCtRankType
    {
        Week,
        Team,
        Player,
        Result,
    }

    private MidChallengerRankView _uiMid;

    /// <summary>
    /// Replaced whole by UpdateRank on each matching reply, never appended to, and set to an empty
    /// list instead of null when the reply has no items.
    /// </summary>
    private List<RankDataInfo> _playerData = new List<RankDataInfo>();
    private List<RankDataInfo> _teamData = new List<RankDataInfo>();

    private ChallengerResultCom _resultCom;

    /// <summary>
    /// Set in OnShow when lastTime is zero or more, and reset in OnHide.
    /// </summary>
    private bool hideQuit = false;
    public override void OnInitUIMid()
    {
        _uiMid = new MidChallengerRankView(view);
        _resultCom = _uiMid.resultCom as ChallengerResultCom;
        // The renderer is bound here, before any numItems assignment, so every row the list
        // creates goes through OnPersonalItemRender.
        _uiMid.personalRankList.itemRenderer = OnPersonalItemRender;
        _uiMid.personalRankList.onClickItem.Set(OnClickPersonal);
    }
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);
        // Each tab switch reruns UpdateUI, so returning to the team or player tab sends a fresh
        // ranking request.
        _uiMid.ctRankType.onChanged.Add(UpdateUI);
        _uiMid.btnPreview.onClick.Add(OnClickPreView);
        _uiMid.btnTips.onClick.Add(()=> 
        {
            Singleton<ToolManager>.Instance.ShowInterfaceHelpById("challenger_tips3", null, "", "", false);
        });
    }

    public override void OnShow(object obj = null)
    {
        if (obj != null)
        {
            GameData data = obj as GameData;
            // The argument must carry "sel", "res" and "lastTime", each read with an int cast.
            _uiMid.ctRankType.SetSelectedIndex((int)data["sel"]);
            _uiMid.cResult.SetSelectedIndex((int)data["res"]);

            // A lastTime of 0 sets hideQuit, but SetLifeTime only starts a countdown for values
            // above 0. For example, 10 shows the exit button counting down from 10 s and calls
            // Hide when it runs out, while -1 hides the button.
            hideQuit = (int)data["lastTime"] >= 0;
            _resultCom.SetLifeTime((int)data["lastTime"], Hide);
        }
        // Runs even when obj is null, so the panel redraws whichever tab the controller already
        // holds.
        UpdateUI();
    }

    public void UpdateUI(object obj = null)
    {
        ChallengerFortressControlMeta meta = Singleton<ChallengerModel>.Instance.GetLastChallengerFortressControlCfg();
        // The title is the date of GerOldTimeSec in yyyy-MM-dd form followed by the last session's
        // Title; UpdateRank rebuilds the same text when a reply arrives.
        _uiMid.txtSeaonName.text = Singleton<TimeManager>.Instance.ConvertToDateTimeStr(Singleton<ChallengerModel>.Instance.GerOldTimeSec(), "yyyy-MM-dd") + meta.Title;
        switch ((EnumCtRankType)_uiMid.ctRankType.selectedIndex)
        {
            case EnumCtRankType.Week:
                // For the week tab ReqRankData sends nothing and calls UpdateWeek directly.
                ReqRankData();
                UpdateReward();
                break;
            case EnumCtRankType.Team:
                ReqRankData();
                UpdateReward();
                break;
            case EnumCtRankType.Player:
                ReqRankData();
                UpdateReward();
                break;
            case EnumCtRankType.Result:
                // The result tab reads settlement data and skips both the ranking request and the
                // reward row.
                UpdateResult();
                break;
        }
    }

    /// <summary>
    /// Also the handler for ChallengerResultUpdata; the event argument is ignored.
    /// </summary>
    private void UpdateResult(object obj = null)
    {
        _resultCom.SetData();
    }

    private void UpdatePlayer()
    {
        // ctHasData page 1 shows the list and page 0 shows the empty state.
        if (_playerData.Count > 0)
        {
            _uiMid.ctHasData.selectedIndex = 1;
        }
        else
        {
            _uiMid.ctHasData.selectedIndex = 0;
        }
        // Setting numItems makes the list render its rows; ScrollToView(0) then returns to the
        // top, and it runs only when a row 0 exists.
        _uiMid.personalRankList.numItems = _playerData.Count;
        if (_playerData.Count > 0)
        {
            _uiMid.personalRankList.ScrollToView(0);
        }
    }

    private void UpdateTeam()
    {
        if (_teamData.Count > 0)
        {
            _uiMid.ctHasData.selectedIndex = 1;
        }
        else
        {
            _uiMid.ctHasData.selectedIndex = 0;
        }
        _uiMid.personalRankList.numItems = _teamData.Count;
        if (_teamData.Count > 0)
        {
            _uiMid.personalRankList.ScrollToView(0);
        }
    }

    /// <summary>
    /// The has-data page follows _teamData, but the shared list is set to zero rows, so this tab
    /// draws no rank entries.
    /// </summary>
    private void UpdateWeek()
    {
        if (_teamData.Count > 0)
        {
            _uiMid.ctHasData.selectedIndex = 1;
        }
        else
        {
            _uiMid.ctHasData.selectedIndex = 0;
        }
        _uiMid.personalRankList.numItems = 0;
    }

    /// <summary>
    /// Shows only entry 0 of the configured reward list for the tab's reward type. A missing key
    /// empties rewardList.
    /// </summary>
    private void UpdateReward()
    {
        EnumCtRankType rankType = (EnumCtRankType)_uiMid.ctRankType.selectedIndex;
        ChallengerFortressControlMeta controlMeta = Singleton<ChallengerModel>.Instance.GetLastChallengerFortressControlCfg();
        // The fortress record is looked up by the last session's control ID; an `as` cast gives
        // null if the query returns another type.
        ChallengerFortressMeta fortressMeta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerFortressDB, controlMeta.ID) as ChallengerFortressMeta;
        ChallengerFortressRewardMeta rewardMeta = null;
        switch (rankType)
        {
            case EnumCtRankType.Week:
                if (fortressMeta.RankRewardMetaDic.ContainsKey(EnumChallengerRewardsType.PlayerWeekRank))
                {
                    rewardMeta = fortressMeta.RankRewardMetaDic[EnumChallengerRewardsType.PlayerWeekRank][0];
                }
                break;
            case EnumCtRankType.Team:
                if (fortressMeta.RankRewardMetaDic.ContainsKey(EnumChallengerRewardsType.TeamRank))
                {
                    rewardMeta = fortressMeta.RankRewardMetaDic[EnumChallengerRewardsType.TeamRank][0];
                }
                break;
            case EnumCtRankType.Player:
                if (fortressMeta.RankRewardMetaDic.ContainsKey(EnumChallengerRewardsType.PlayerRank))
                {
                    rewardMeta = fortressMeta.RankRewardMetaDic[EnumChallengerRewardsType.PlayerRank][0];
                }
                break;
        }
        if (rewardMeta == null)
        {
            _uiMid.rewardList.numItems = 0;
            return;
        }
        Singleton<UIHelper>.Instance.SetItemList(_uiMid.rewardList, rewardMeta.Rewards);
    }

    /// <summary>
    /// Opens the full reward table for the current tab's reward type; the result tab falls through
    /// and does nothing.
    /// </summary>
    private void OnClickPreView(EventContext context)
    {
        switch ((EnumCtRankType)_uiMid.ctRankType.selectedIndex)
        {
            case EnumCtRankType.Week:
                Singleton<ChallengerModel>.Instance.ShowRankReWardUI(EnumChallengerRewardsType.PlayerWeekRank);
                break;
            case EnumCtRankType.Team:
                Singleton<ChallengerModel>.Instance.ShowRankReWardUI(EnumChallengerRewardsType.TeamRank);
                break;
            case EnumCtRankType.Player:
                Singleton<ChallengerModel>.Instance.ShowRankReWardUI(EnumChallengerRewardsType.PlayerRank);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Tab 1 maps to ranking id 20202 and tab 2 to 20201, which are the ids UpdateRank stores as
    /// team and player data; every other tab leaves rankId 0.
    /// </summary>
    private void ReqRankData()
    {
        int rankId = 0;
        if (_uiMid.ctRankType.selectedIndex == 1)
        {
            rankId = 20202;
        }
        else if (_uiMid.ctRankType.selectedIndex == 2)
        {
            rankId = 20201;
        }
        if (rankId != 0)
        {
            Singleton<RankingModule>.Instance.SendGetCommonRankingReq(rankId, 1, 100);
        }
        else
        {
            UpdateWeek();
        }
    }

    /// <summary>
    /// Returns on null, and any other argument type makes the cast throw; replies whose rank_id
    /// matches neither id are ignored.
    /// </summary>
    private void UpdateRank(object obj)
    {
        if (obj == null)
        {
            return;
        }
        ChallengerFortressControlMeta meta = Singleton<ChallengerModel>.Instance.GetLastChallengerFortressControlCfg();
        _uiMid.txtSeaonName.text = Singleton<TimeManager>.Instance.ConvertToDateTimeStr(Singleton<ChallengerModel>.Instance.GerOldTimeSec(), "yyyy-MM-dd") + meta.Title;
        GeneralRankListInfo data = (GeneralRankListInfo)obj;
        if (data.rank_id == 20202)
        {
            _teamData = data.items == null ? new List<RankDataInfo>() : data.items;
            // The cache is always updated, but the list redraws only if the team tab is still
            // selected, because the reply can arrive after the user has switched tabs.
            if (_uiMid.ctRankType.selectedIndex == (int)EnumCtRankType.Team)
            {
                UpdateTeam();
            }
        }
        else if (data.rank_id == 20201)//个人榜数据显示
        {
            _playerData = data.items == null ? new List<RankDataInfo>() : data.items;
            if (_uiMid.ctRankType.selectedIndex == (int)EnumCtRankType.Player)
            {
                UpdatePlayer();
            }
        }
    }

    #region 列表Item处理

    /// <summary>
    /// The row index is stored in item.data. The week and result tabs leave data null and return
    /// before the rank column is touched.
    /// </summary>
    private void OnPersonalItemRender(int index, GObject item)
    {
        (item as GLabel).data = index;
        GComponent cell = (GLabel)item;
        GTextField txtNo = cell.GetChild("txtRank").asTextField;
        GTextField txtPlayerName = cell.GetChild("txtPlayerName").asTextField;
        GTextField txtCapacity = cell.GetChild("txtCapacity").asTextField;
        GTextField txtLv = cell.GetChild("txtLv").asTextField;
        GTextField txtGuild = cell.GetChild("txtGuild").asTextField;
        GTextField txtScore = cell.GetChild("txtScore").asTextField;
        Controller noController = cell.GetController("ctNo");

        //申明
        RankDataInfo data = null;
        if (_uiMid.ctRankType.selectedIndex != 0)
        {
            if (1 == _uiMid.ctRankType.selectedIndex)
            {
                data = _teamData[index];
                // The team name must parse as an int and is shown offset by 1000; for example a
                // name of "7" displays "T.1007". A name that does not parse throws.
                txtPlayerName.text = string.Format("T.{0}",1000+int.Parse(data.name));
                txtCapacity.text = data.team_captain_name;
                txtLv.text = "";
                txtGuild.text = "";
                txtScore.text = "";
            }
            else if (2 == _uiMid.ctRankType.selectedIndex)
            {
                data = _playerData[index];
                // A player entry with an empty name shows zeros and a localized placeholder in the
                // team column.
                if (string.IsNullOrEmpty(data.name))
                {
                    txtPlayerName.text =  data.name;
                    txtCapacity.text = "0";
                    txtLv.text = "0";
                    txtGuild.text = LanguageManager.Get("RankingView_5");
                    txtScore.text = "0";
                }
                else
                {
                    txtPlayerName.text = data.name;
                    txtCapacity.text = data.scoring;
                    txtLv.text = data.level.ToString();
                    // team_name must parse as an int, and it is shown with the same T. plus 1000
                    // numbering as the team tab.
                    txtGuild.text = string.Format("T.{0}", 1000+int.Parse(data.team_name));
                    txtScore.text = data.k1;
                }
            }
        }
        if (data == null)
        {
            return;
        }
        txtNo.text = data.no.ToString();
        // Ranks 1 to 3 select badge pages 0 to 2 and every higher rank shares page 3; for example
        // rank 2 gives page 1 and rank 7 gives page 3.
        if (data.no <= 3)
        {
            noController.selectedIndex = data.no - 1;
        }
        else
        {
            noController.selectedIndex = 3;
        }
    }
    /// <summary>
    /// 点击个人按钮
    /// </summary>
    /// <param name="context"></param>
    private void OnClickPersonal(EventContext context)
    {
    }
    #endregion

    /// <summary>
    /// The same two handlers are removed in OnRemoveUIListener, so these registrations stay paired.
    /// </summary>
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.RankOnrankAck, UpdateRank);
        AddListener(UIEventType.ChallengerResultUpdata, UpdateResult);
    }
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.RankOnrankAck, UpdateRank);
        RemoveListener(UIEventType.ChallengerResultUpdata, UpdateResult);
    }

    public override void OnHide()
    {
        if(hideQuit)
        {
            hideQuit = false;
        }
        base.OnHide();
    }


    public override void OnUpdate()
    {
        // Forwards every frame to the result component, which limits its own refresh to twice a
        // second.
        _resultCom.Updata();
    }
}
