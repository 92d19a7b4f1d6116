/*
 * Shows one championship team's players and lets the user support the team or observe one of its
 * players. OnShow takes a MatchTeamInfo, fills in the support cost and reward, asks the server for
 * the team's details, and starts the support cooldown countdown. The reply comes back through the
 * OnChampionshipsTeamInfoACK event into UpdateUI, which stores the team id and players and redraws
 * the list. The countdown restarts whenever observed property 1539 changes. All listeners are
 * added in OnAddUIListener and removed in OnRemoveUIListener.
 */
using FairyGUI;
using System.Collections.Generic;
public class ChampionshipsTeamView : UIPanelBase
{
    private MidChampionshipsTeamView _uiMid;
    /// <summary>
    /// This list is reused across replies; UpdateUI clears it and refills it each time.
    /// </summary>
    private List<NetCmd.ChampionshipPlayerInfo> _playerList = new List<NetCmd.ChampionshipPlayerInfo>();
    private CommmonBgCom3 _commmonBgCom;
    private CommonItemCountCom _comItemCount;
    /// <summary>
    /// The team id stays 0 until the first team-info reply, so a support click sent before that
    /// reply carries 0.
    /// </summary>
    private uint _teamId = 0;
    private MatchTeamInfo _teamInfo = null;
    private Timer _timer;
    
    public override void OnInitUIMid()
    {
        _uiMid = new MidChampionshipsTeamView(this.view);
    }

    public override void OnCreate(object obj = null)
    {
        this._uiMid.listTeam.itemRenderer = OnTeamItemRender;
        _commmonBgCom = _uiMid.comBg as CommmonBgCom3;
        _commmonBgCom.Init(this, "");
        _uiMid.btnSupport.onClick.Set(OnClickSupport);
        // Binds red-dot id 114 to the support button. OnDestroy removes the binding before the
        // base teardown runs.
        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.btnSupport,114,0f,0f);
    }

    public override void OnDestroy()
    {
        Singleton<RedManager>.Instance.RemoveObjectBind(_uiMid.btnSupport);
        base.OnDestroy();
    }

    private void OnClickSupport(EventContext context)
    {
        // Supporting is allowed only when IsObMod is true; otherwise the user sees a tip and no
        // request is sent.
        if (!Singleton<HeroModel>.Instance.IsObMod())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Championships_17");
            return;
        }

        // The support time is a server timestamp in seconds. While it lies in the future, the
        // click shows the remaining cooldown and does nothing else.
        int supportSec = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_ChampionshipSupportTime);
        if (supportSec > TimeManager.Instance.ServerTimeSecInt)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Championships_18",TimeManager.Instance.GetCountdownTime(supportSec,false,true)));
            return;
        }
        
        Singleton<ChampionshipsModule>.Instance.SendChampionshipsOpt(EnumChampionshipsOpt.Support,
            0,0,_teamId);
    }

    private void OnTeamItemRender(int index, GObject item)
    {
        GLabel gLabel = item as GLabel;

        if (gLabel == null)
        {
            return;
        }

        // The index is always in range, because numItems is set to _playerList.Count.
        NetCmd.ChampionshipPlayerInfo info = _playerList[index];

        var txtCombat = gLabel.GetChild("txtCombat").asTextField;
        var txtLv = gLabel.GetChild("txtLv").asTextField;
        txtCombat.text = info.Combat.ToString();
        txtLv.text = info.Level.ToString();

        gLabel.title = info.Name;
        var btnOb = gLabel
            .GetChild("btnOb").asButton;
        // Set replaces any earlier handler, so a recycled row never keeps handlers for older
        // players. The closure captures this row's info.
        btnOb.onClick.Set(delegate()
        {
            this.OnClickObserve(info.Id, info.Name);
        });
    }

    private void OnClickObserve(ulong playerId, string playerName)
    {
        EnumChampionStage stage = Singleton<ChampionshipsModel>.Instance.GetCurChampionshipStage();
        
        NetCmd.ChampionshipBattleInfo battleInfo =
            Singleton<ChampionshipsModel>.Instance.GetChampionshipStageInfo(stage, _teamInfo.matchIdx);
        // Observing is refused if the team belongs to a different stage than the current one, or
        // if this match already has a winner. A null battleInfo counts as undecided.
        if ((int)stage != _teamInfo.stage || battleInfo != null && battleInfo.WinTeamId > 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Championships_15");
            return;
        }
        
        // If the user is already observing this player, nothing is sent.
        if ((long)playerId == Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_Observe))
        {
            return;
        }
        Singleton<ChampionshipsModule>.Instance.SendChampionshipsOpt(EnumChampionshipsOpt.Observe,0,_teamInfo.matchIdx,_teamId,playerId);
        Singleton<ChampionshipsModel>.Instance.SetObPlayerName(playerName);
    }

    public override void OnShow(object obj = null)
    {
        // If obj is not a MatchTeamInfo, the panel shows without support data, a team request or a
        // countdown.
        _teamInfo = obj as MatchTeamInfo;
        if (_teamInfo == null)
        {
            return;
        }
        UpdateSupport();
        ReqTeamInfo(_teamInfo);
        StartTimer();
    }

    private void UpdateSupport()
    {
        EnumChampionStage stage = Singleton<ChampionshipsModel>.Instance.GetCurChampionshipStage();
        _uiMid.txtTip.text = LanguageManager.Get("Championships_11");
        // The support cost and reward come from the championship row for the current season.
        var meta = Singleton<DaoManager>.Instance.Query(DBName.ChampionshipDB,Singleton<SeasonModel>.Instance.GetCurSeason()) as ChampionshipMeta;
        _comItemCount = _uiMid.labCost as CommonItemCountCom;
        _comItemCount.SetData(meta.SupportCostItem.itemId, meta.SupportCostItem.itemCount);
        Singleton<UIHelper>.Instance.SetItemList(_uiMid.rewardList, meta.SupportReward);
        
        UpdateMySupportTimes();
    }

    private void UpdateMySupportTimes(object obj = null)
    {
        _uiMid.txtMySupport.text = LanguageManager.GetFormat("Championships_12",Singleton<ChampionshipsModel>.Instance.MySupportTimes);
    }
    private void ReqTeamInfo(MatchTeamInfo teamInfo)
    {
        Singleton<ChampionshipsModule>.Instance.SendChampionshipsOpt(EnumChampionshipsOpt.ReqTeamInfo,(uint)teamInfo.stage,
            teamInfo.matchIdx,teamInfo.teamId);
    }

    private void UpdateUI(object obj)
    {
        if (obj == null)
        {
            return;
        }

        
        
        // Handles the team-info reply: it stores the team id used by support and observe, replaces
        // the players, redraws the list, and sets the title.
        NetCmd.ChampionshipTeamInfo teamInfo = obj as NetCmd.ChampionshipTeamInfo;
        this._teamId = teamInfo.Id;
        this._playerList.Clear();
        this._playerList.AddRange(teamInfo.PlayerList);
        _uiMid.listTeam.numItems = _playerList.Count;

        _commmonBgCom.title = Singleton<ChampionshipsModel>.Instance.FormatTeamName(teamInfo.Name);
    }

    private void OnSupportTimeChange(PropertyData.Property property)
    {
        StartTimer();
    }

    private void StartTimer()
    {
        // Stopping first ensures only one timer runs, and it resets the button title before the
        // cooldown is checked.
        StopTimer();
        int supportSec = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_ChampionshipSupportTime);
        if (supportSec <= TimeManager.Instance.ServerTimeSecInt)
        {
            return;
        }
        // The timer runs for the seconds remaining and ticks once a second. For example, a support
        // time of 1000 with the server at 940 gives a 60-second timer.
        this._timer = Singleton<TimeManager>.Instance.StartTimer(supportSec - TimeManager.Instance.ServerTimeSecInt, 1f, OnTimer);
    }

    private void OnTimer(float left, bool isEnd)
    {
        if (isEnd)
        {
            this.StopTimer();
            this._uiMid.btnSupport.title = LanguageManager.Get("Championships_19");
        }
        else
        {
            // While the timer runs, the button title shows the remaining seconds, truncated to a
            // whole number.
            _uiMid.btnSupport.title = LanguageManager.GetFormat("SkillView_SkillLevelCost",(int)left);
        }
    }
    
    private void StopTimer()
    {
        if (this._timer != null)
        {
            this._timer.Stop();
            this._timer = null;
        }

        // The default title is restored even when no timer was running.
        this._uiMid.btnSupport.title = LanguageManager.Get("Championships_19");
    }

    public override void OnHide()
    {
        this.StopTimer();
    }

    public override void OnAddUIListener()
    {
        this.AddListener(UIEventType.OnChampionshipsTeamInfoACK, UpdateUI);
        this.AddListener(UIEventType.OnMyChampionshipsSupportUpdate,UpdateMySupportTimes);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(1539,OnSupportTimeChange);
    }

    public override void OnRemoveUIListener()
    {
        this.RemoveListener(UIEventType.OnChampionshipsTeamInfoACK, UpdateUI);
        this.RemoveListener(UIEventType.OnMyChampionshipsSupportUpdate,UpdateMySupportTimes);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(1539,OnSupportTimeChange);
    }
}
