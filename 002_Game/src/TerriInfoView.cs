/*
 * Drives a territory panel with two tabs chosen by the ctType controller. Tab 0 shows the current
 * territory phase, a phase countdown and the player's guild holdings. The other tab shows a season
 * rank list and every territory of the current season. UpdateCurInfo reads the phase from
 * TerritoryModel, fills the phase texts, starts the declare countdown and then calls
 * UpdateMyGuildInfo. In the Declare, DeclareLock and Battle phases, GetDetailStr runs first and
 * fills _allMyAttack and _allMyDefend, which UpdateMyGuildInfo and OnKaiHuangTimer append. Rank
 * rows arrive later through the RankOnrankAck event after ReqSeasonRankInfo sends a request.
 */
using System.Collections.Generic;
using System.Text;
using FairyGUI;
using GameFramework;
using NetCmd;
using UnityEngine;

public class TerriInfoView : UIViewBase
{
    private GComponent _comContent;
    private GTextField _txtBase;
    private GTextField _txtTime;
    private GTextField _txtDetail;
    private GTextField _txtContent;
    private GButton _btnLevy;

    private Controller _ctType;
    private GTextField _txtMyRank;
    private GTextField _txtNoRank;
    private GList _listRank;
    private GList _listInfo;

    private GButton _btnBack;
    private Controller _ctShow;
    
    /// <summary>
    /// _curTerriName is the name of the territory from GetPrepareTerriId, and _allTerriName is the
    /// joined owned-territory names or the none text; both are cached for OnKaiHuangTimer's
    /// per-second text.
    /// </summary>
    private string _curTerriName;
    private string _allTerriName;
    /// <summary>
    /// Joined names of declared territories where the player's guild is attacker or owner, rebuilt
    /// by GetDetailStr and GetRaidDetailStr and appended to _txtContent in the Declare, DeclareLock
    /// and Battle phases.
    /// </summary>
    private string _allMyAttack;
    private string _allMyDefend;
    /// <summary>
    /// _kaihuangTimer rewrites _txtContent with the preparation countdown and _declareTimer
    /// rewrites _txtTime with the phase countdown; each is stopped before it is replaced and again
    /// in OnHide.
    /// </summary>
    private Timer _kaihuangTimer;
    private Timer _declareTimer;

    /// <summary>
    /// Time.time of the last rank request; OnTypeChange skips a new request within 30 seconds of
    /// it, but OnShow always sends one.
    /// </summary>
    private float _lastReqTime;
    /// <summary>
    /// Backing data for the two item renderers; numItems is always set from their Count, so
    /// renderer indexes stay in range.
    /// </summary>
    private List<RankDataInfo> _guildRank = new List<RankDataInfo>();
    private List<TerritoryMeta> _allTerritory = new List<TerritoryMeta>();
    
    /// <summary>
    /// Phase from the last UpdateCurInfo, read later by GetDetailStr, UpdateMyGuildInfo and both
    /// timer callbacks to choose their texts.
    /// </summary>
    private EnumTerriModeState _terriState;

    /// <summary>
    /// _ctShow and three of the text fields come from the comContent child, while the rest come
    /// from the root view; the renderers are bound here, before any numItems assignment.
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        _comContent = view.GetChild("comContent").asCom;
        _txtBase = _comContent.GetChild("txtBase").asTextField;
        _txtTime = _comContent.GetChild("txtTime").asTextField;
        _txtDetail = _comContent.GetChild("txtDetail").asTextField;
        _ctShow = _comContent.GetController("ctShow");
        _txtContent = view.GetChild("txtContent").asTextField;
        _btnLevy = view.GetChild("btnLevy").asButton;
        _btnLevy.onClick.Set(OnClickLevy);

        _ctType = view.GetController("ctType");
        _txtMyRank = view.GetChild("txtMyRank").asTextField;
        _txtNoRank = view.GetChild("txtNoRank").asTextField;
        _listRank = view.GetChild("listRank").asList;
        _listInfo = view.GetChild("listInfo").asList;

        _btnBack = view.GetChild("btnBack").asButton;
        _btnBack.onClick.Set(OnClickBack);
        
        _ctType.onChanged.Set(OnTypeChange);
        _listInfo.itemRenderer = OnInfoItemRender;
        _listRank.itemRenderer = OnRankItemRender;
    }

    /// <summary>
    /// Runs three checks in order before opening the levy panel: the guild owns at least one
    /// territory, at least one owned territory has GetTotalTime above 0, and the player has
    /// authority; each failure shows its own tip and stops. For example, owned territories with
    /// totals 0 and 120 pass the second check at the second territory.
    /// </summary>
    void OnClickLevy()
    {
        List<MyTerriInfo> ownList = Singleton<TerritoryModel>.Instance.GetMyAllTerriInfo();
        if (ownList.Count <= 0)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TerriTory_32");
            return;
        }

        bool found = false;
        for (int i = 0; i < ownList.Count; i++)
        {
            int totalTime = Singleton<TerritoryModel>.Instance.GetTotalTime(ownList[i].terrId);
            if (totalTime > 0)
            {
                found = true;
                break;
            }
        }

        if (found == false)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TerriTory_33");
            return;
        }

        if (Singleton<TerritoryModel>.Instance.IsHaveAuthority() == false)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TerriTory_15");
            return;
        }
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.MapTerriLevyView);
    }

    /// <summary>
    /// Only broadcasts BackToNormalMap; this view does not hide itself here.
    /// </summary>
    void OnClickBack()
    {
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.BackToNormalMap);
    }

    /// <summary>
    /// Renders one row from _allTerritory; the background shows only on odd rows (1, 3, 5…), giving
    /// alternating stripes.
    /// </summary>
    void OnInfoItemRender(int index, GObject item)
    {
        var meta = _allTerritory[index];
        GComponent cItem = item.asCom;
        var name = cItem.GetChild("txt_1").asTextField;
        var lv = cItem.GetChild("txt_2").asTextField;
        var state = cItem.GetChild("txt_3").asTextField;
        var bg = cItem.GetChild("imgBg").asImage;
        bg.visible = index % 2 != 0;

        name.text = meta.TerritoryName;
        lv.text = meta.TerritoryLv.ToString();
        var info = Singleton<TerritoryModel>.Instance.GetTerriInfoByTerriId(meta.TerritoryId);
        // A territory with no info or with OwnerId at or below 0 shows the unowned text instead of
        // an owner name.
        if (info is null || info.OwnerId <= 0)
        {
            state.text = LanguageManager.Get("TerriTory_5");
        }
        else
        {
            state.text = info.OwnerName;
        }
    }

    /// <summary>
    /// Uses the same odd-row striping; the rank number goes through the Season_20 format and the
    /// third column shows k1 as given.
    /// </summary>
    void OnRankItemRender(int index, GObject item)
    {
        var cItem = item.asCom;
        var meta = _guildRank[index];
        var rank = cItem.GetChild("txt_1").asTextField;
        var name = cItem.GetChild("txt_2").asTextField;
        var lv = cItem.GetChild("txt_3").asTextField;
        var bg = cItem.GetChild("imgBg").asImage;
        bg.visible = index % 2 != 0;

        rank.text = LanguageManager.GetFormat("Season_20", meta.no);
        name.text = meta.name;
        lv.text = meta.k1;
    }

    /// <summary>
    /// Tab 0 rebuilds the current info; any other tab requests ranks only after more than 30
    /// seconds, e.g. switching at 100 s after a request at 80 s reuses the cached _guildRank, then
    /// reloads the territory list.
    /// </summary>
    void OnTypeChange()
    {
        if (_ctType.selectedIndex == 0)
        {
            UpdateCurInfo();
        }
        else
        {
            if (Time.time - _lastReqTime > 30)
            {
                ReqSeasonRankInfo();
            }
            UpdateListInfo();
        }
    }

    void ReqSeasonRankInfo()
    {
        // The arguments are passed as given; the reply is not returned here but arrives through
        // RankOnrankAck into UpdateRank.
        Singleton<RankingModule>.Instance.SendGetCommonRankingReq(20103, 1, 5);
        _lastReqTime = Time.time;
    }

    /// <summary>
    /// Always sends a fresh rank request, which resets the 30-second throttle, then refreshes
    /// whichever tab is selected.
    /// </summary>
    public override void OnShow(object obj = null)
    {
        ReqSeasonRankInfo();
        UpdateUI();
    }

    void UpdateCurInfo(object obj = null)
    {
        _terriState = Singleton<TerritoryModel>.Instance.GetTerriModeState(0);
        var declareTerriList = Singleton<TerritoryModel>.Instance.GetAllDeclareTerries();
        // _ctShow page 2 when any declared territory exists, otherwise page 1; KaiHuang and
        // RaidLock override both with page 0.
        if (declareTerriList.Count > 0)
        {
            _ctShow.selectedIndex = 2;
        }
        else
        {
            _ctShow.selectedIndex = 1;
        }

        // In these two phases no declare timer is started and _txtDetail is not rewritten; only
        // _txtBase changes.
        if (_terriState is EnumTerriModeState.KaiHuang or EnumTerriModeState.RaidLock)
        {
            _ctShow.selectedIndex = 0;
            if (_terriState == EnumTerriModeState.KaiHuang)
            {
                _txtBase.text = Singleton<ToolManager>.Instance.GetGlobalText("Territory_Tip3");
            }
            else
            {
                // GetRaidDetailStr also rebuilds _allMyAttack and _allMyDefend, and its lines go
                // into _txtBase instead of _txtDetail.
                _txtBase.text = GetRaidDetailStr(declareTerriList);
            }
        }
        else
        {
            // A phase outside the three checked here keeps the previous _txtBase text.
            if (_terriState == EnumTerriModeState.Declare)
            {
                _txtBase.text = Singleton<ToolManager>.Instance.GetGlobalText("Territory_Tip5");
            }
            else if (_terriState == EnumTerriModeState.DeclareLock)
            {
                _txtBase.text = Singleton<ToolManager>.Instance.GetGlobalText("Territory_Tip7");
            }
            else if (_terriState == EnumTerriModeState.Battle)
            {
                _txtBase.text = Singleton<ToolManager>.Instance.GetGlobalText("Territory_Tip8");
            }

            // Must run before UpdateMyGuildInfo below, because it sets the attack and defend names
            // that method appends.
            _txtDetail.text = GetDetailStr(declareTerriList);
            // Stopping first keeps a single declare timer; the new one ticks every second for
            // GetTerriStateRemainTime seconds, and at zero OnDeclareTimer calls UpdateCurInfo
            // again to move to the next phase.
            StopDeclareTimer();
            int count = Singleton<TerritoryModel>.Instance.GetTerriStateRemainTime(_terriState);
            _declareTimer = Singleton<TimeManager>.Instance.StartTimer(count, 1, OnDeclareTimer, true, "");
        }

        UpdateMyGuildInfo();
    }

    /// <summary>
    /// Builds _txtContent from the joined owned-territory names and a preparation line for the
    /// territory from GetPrepareTerriId, then adds a phase-specific attack and defend suffix. A
    /// season at or below 0 hides the whole view.
    /// </summary>
    void UpdateMyGuildInfo()
    {
        int season = Singleton<SeasonModel>.Instance.GetCurSeason();
        if (season <= 0)
        {
            Hide();
            return;
        }
        using var contentPool = zstring.Block();
        var occupyStr = zstring.Empty;
        var liveStr = zstring.Empty;
        int curLiveId = Singleton<TerritoryModel>.Instance.GetPrepareTerriId();
        List<MyTerriInfo> list = Singleton<TerritoryModel>.Instance.GetMyAllTerriInfo();
        if (list.Count <= 0)
        {
            var none = LanguageManager.Get("TerriTory_3");
            _allTerriName = none;
            occupyStr = none;
        }
        else
        {
            for (int i = 0; i < list.Count; i++)
            {
                var ownTerriKey = TerritoryDao.ConvertKey(season, list[i].terrId);
                TerritoryMeta ownTerriMeta =
                    Singleton<DaoManager>.Instance.Query(DBName.TerritoryDB, ownTerriKey) as TerritoryMeta;
                // Names are joined with "、", e.g. owned territories A and B give "A、B".
                if (i == 0)
                {
                    occupyStr = ownTerriMeta.TerritoryName;
                }
                else
                {
                    occupyStr += "、" + ownTerriMeta.TerritoryName;
                }

                // If the territory being prepared is already owned, curLiveId becomes 0 so no
                // preparation countdown is shown, and any running preparation timer is stopped.
                if (curLiveId == list[i].terrId)
                {
                    curLiveId = 0;
                    StopKaiHuangTimer();
                }
            }

            _allTerriName = occupyStr;
        }

        // GetTdPrepareEndTime is compared as an absolute server time: an end of 1000 with
        // ServerTimeSecInt 940 starts a 60-second timer and a countdown line, while an end already
        // passed shows the none text.
        if (curLiveId != 0)
        {
            var liveTerriKey = TerritoryDao.ConvertKey(season, curLiveId);
            TerritoryMeta curTerritory = Singleton<DaoManager>.Instance.Query(DBName.TerritoryDB, liveTerriKey) as TerritoryMeta;
            TerritoryDao terrDao = Singleton<DaoManager>.Instance.GetDao(DBName.TerritoryDB) as TerritoryDao;
            _curTerriName = curTerritory.TerritoryName;
            int remainTime = Singleton<TerritoryModel>.Instance.GetTdPrepareEndTime();
            StopKaiHuangTimer();
            if (remainTime > Singleton<TimeManager>.Instance.ServerTimeSecInt)
            {
                _kaihuangTimer = Singleton<TimeManager>.Instance.StartTimer(
                    remainTime - Singleton<TimeManager>.Instance.ServerTimeSecInt, 1, OnKaiHuangTimer, true, "");
                var timeStr = Singleton<TimeManager>.Instance.GetCountdownTime2(remainTime, false);
                liveStr = LanguageManager.GetZFormat("TerriTory_28", curTerritory.TerritoryName, timeStr);
            }
            else
            {
                liveStr = LanguageManager.Get("TerriTory_3");
            }
        }
        else
        {
            liveStr = LanguageManager.Get("TerriTory_3");
        }

        _txtContent.text = LanguageManager.GetZFormat("TerriTory_27", occupyStr, liveStr);

        // KaiHuang and RaidLock add no suffix; the Declare/DeclareLock and Battle suffixes use
        // different text ids for the same two name lists.
        if (_terriState is EnumTerriModeState.Declare or EnumTerriModeState.DeclareLock)
        {
            _txtContent.text += LanguageManager.GetZFormat("TerriTory_55", _allMyAttack) +
                                LanguageManager.GetZFormat("TerriTory_56", _allMyDefend);
        }
        else if (_terriState == EnumTerriModeState.Battle)
        {
            _txtContent.text += LanguageManager.GetZFormat("TerriTory_53", _allMyAttack) +
                                LanguageManager.GetZFormat("TerriTory_54", _allMyDefend);
        }
    }

    /// <summary>
    /// Builds one line per declared territory with a format chosen by _terriState. A guild name
    /// matching the player's guild id is wrapped in the TerriTory_49 format. As a side effect it
    /// sets _allMyAttack and _allMyDefend, falling back to the none text when either list is empty.
    /// </summary>
    string GetDetailStr(List<TerritoryInfo> terries)
    {
        var mGuildIds = Singleton<GuildModel>.Instance.GetGuildId();
        StringBuilder sb = new StringBuilder();
        using var contentPool = zstring.Block();
        var attackStr = zstring.Empty;
        var defStr = zstring.Empty;
        for (int i = 0; i < terries.Count; i++)
        {
            var terri = terries[i];
            var isAttacker = mGuildIds == terri.AttackerId;
            var isOwner = mGuildIds == terri.OwnerId;
            zstring att = isAttacker
                ? LanguageManager.GetZFormat("TerriTory_49", terri.AttackerName)
                : (zstring)terri.AttackerName;
            zstring own = isOwner
                ? LanguageManager.GetZFormat("TerriTory_49", terri.OwnerName)
                : (zstring)terri.OwnerName;
            // The territory name comes from the TerritoryDB entry keyed by the current season and
            // the territory id.
            var key = TerritoryDao.ConvertKey(Singleton<SeasonModel>.Instance.GetCurSeason(), terri.Id);
            var terriName = (Singleton<DaoManager>.Instance.Query(DBName.TerritoryDB, key) as TerritoryMeta).TerritoryName;
            if (_terriState == EnumTerriModeState.Declare)
            {
                sb.AppendLine(LanguageManager.GetZFormat("TerriTory_50", att, own, terriName));
            }
            else if (_terriState == EnumTerriModeState.DeclareLock)
            {
                // DeclareLock passes the territory name before the owner, while the other two
                // formats put it last.
                sb.AppendLine(LanguageManager.GetZFormat("TerriTory_51", att, terriName, own));
            }
            else if (_terriState == EnumTerriModeState.Battle)
            {
                sb.AppendLine(LanguageManager.GetZFormat("TerriTory_52", att, own, terriName));
            }

            // One territory can add to both lists when the guild is both its attacker and its
            // owner.
            if (isAttacker)
            {
                if (attackStr.IsNullOrEmpty())
                {
                    attackStr += terriName;
                }
                else
                {
                    attackStr += "、" + terriName;
                }
            }

            if (isOwner)
            {
                if (defStr.IsNullOrEmpty())
                {
                    defStr += terriName;
                }
                else
                {
                    defStr += "、" + terriName;
                }
            }
        }

        if (attackStr.IsNullOrEmpty())
        {
            attackStr = LanguageManager.Get("TerriTory_3");
        }

        _allMyAttack = attackStr;

        if (defStr.IsNullOrEmpty())
        {
            defStr = LanguageManager.Get("TerriTory_3");
        }

        _allMyDefend = defStr;
        return sb.ToString();
    }
    
    /// <summary>
    /// 突围锁定期间
    /// </summary>
    string GetRaidDetailStr(List<TerritoryInfo> terries)
    {
        // Follows the same steps as GetDetailStr, but every line uses the TerriTory_51 format
        // whatever _terriState is.
        var mGuildIds = Singleton<GuildModel>.Instance.GetGuildId();
        StringBuilder sb = new StringBuilder();
        using var contentPool = zstring.Block();
        var attackStr = zstring.Empty;
        var defStr = zstring.Empty;
        for (int i = 0; i < terries.Count; i++)
        {
            var terri = terries[i];
            var isAttacker = mGuildIds == terri.AttackerId;
            var isOwner = mGuildIds == terri.OwnerId;
            zstring att = isAttacker
                ? LanguageManager.GetZFormat("TerriTory_49", terri.AttackerName)
                : (zstring)terri.AttackerName;
            zstring own = isOwner
                ? LanguageManager.GetZFormat("TerriTory_49", terri.OwnerName)
                : (zstring)terri.OwnerName;
            var key = TerritoryDao.ConvertKey(Singleton<SeasonModel>.Instance.GetCurSeason(), terri.Id);
            var terriName = (Singleton<DaoManager>.Instance.Query(DBName.TerritoryDB, key) as TerritoryMeta).TerritoryName;
            sb.AppendLine(LanguageManager.GetZFormat("TerriTory_51", att, terriName, own));
            
            if (isAttacker)
            {
                if (attackStr.IsNullOrEmpty())
                {
                    attackStr += terriName;
                }
                else
                {
                    attackStr += "、" + terriName;
                }
            }

            if (isOwner)
            {
                if (defStr.IsNullOrEmpty())
                {
                    defStr += terriName;
                }
                else
                {
                    defStr += "、" + terriName;
                }
            }
        }

        if (attackStr.IsNullOrEmpty())
        {
            attackStr = LanguageManager.Get("TerriTory_3");
        }

        _allMyAttack = attackStr;

        if (defStr.IsNullOrEmpty())
        {
            defStr = LanguageManager.Get("TerriTory_3");
        }

        _allMyDefend = defStr;
        return sb.ToString();
    }

    /// <summary>
    /// Reloads every territory meta of the current season; a season at or below 0 returns and keeps
    /// the previous list. Setting numItems makes the list call OnInfoItemRender for its rows.
    /// </summary>
    void UpdateListInfo()
    {
        TerritoryDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.TerritoryDB) as TerritoryDao;
        int season = Singleton<SeasonModel>.Instance.GetCurSeason();
        if(season <= 0){
            return;
        }
        _allTerritory = dao.QueryAllBySeason(season);
        _listInfo.numItems = _allTerritory.Count;
    }


    /// <summary>
    /// Each tick rewrites all of _txtContent from the cached names and the countdown, replacing the
    /// text UpdateMyGuildInfo wrote; at zero it stops itself and the last text remains.
    /// </summary>
    void OnKaiHuangTimer(float leftTime, bool isEnd)
    {
        if (leftTime > 0)
        {
            using var timePool = zstring.Block();
            var countdown = Singleton<TimeManager>.Instance.GetCountdownTime2((int) leftTime, true);
            var text = LanguageManager.GetZFormat("TerriTory_2", _allTerriName, _curTerriName, countdown);
            if (_terriState == EnumTerriModeState.Declare || _terriState == EnumTerriModeState.DeclareLock)
            {
                text += LanguageManager.GetZFormat("TerriTory_55", _allMyAttack) +
                        LanguageManager.GetZFormat("TerriTory_56", _allMyDefend);
            }
            else if (_terriState == EnumTerriModeState.Battle)
            {
                text += LanguageManager.GetZFormat("TerriTory_53", _allMyAttack) +
                        LanguageManager.GetZFormat("TerriTory_54", _allMyDefend);
            }

            _txtContent.text = text;
        }
        else
        {
            StopKaiHuangTimer();
        }
    }

    /// <summary>
    /// Does nothing when no timer exists, so callers stop it unconditionally before starting or
    /// hiding.
    /// </summary>
    void StopKaiHuangTimer()
    {
        if (_kaihuangTimer != null)
        {
            _kaihuangTimer.Stop();
            _kaihuangTimer = null;
        }
    }

    /// <summary>
    /// While time remains it writes the DeclareLock countdown text or the general one into
    /// _txtTime; at zero it stops and calls UpdateCurInfo, which reads the new phase and starts the
    /// next timer.
    /// </summary>
    void OnDeclareTimer(float leftTime, bool isEnd)
    {
        if (leftTime > 0)
        {
            using var timePool = zstring.Block();
            var time = Singleton<TimeManager>.Instance.GetCountdownTime2((int) leftTime, true);
            zstring zText;
            if (_terriState == EnumTerriModeState.DeclareLock)
            {
                zText = LanguageManager.GetZFormat("TerriTory_48", time);
            }
            else
            {
                zText = LanguageManager.GetZFormat("TerriTory_47", time);
            }

            _txtTime.text = zText;
        }
        else
        {
            StopDeclareTimer();
            UpdateCurInfo();
        }
    }

    void StopDeclareTimer()
    {
        if (_declareTimer != null)
        {
            _declareTimer.Stop();
            _declareTimer = null;
        }
    }

    /// <summary>
    /// Refreshes only the selected tab; the rank tab sends no request here, since OnShow has just
    /// sent one.
    /// </summary>
    void UpdateUI()
    {
        if (_ctType.selectedIndex == 0)
        {
            UpdateCurInfo();
            return;
        }
        UpdateListInfo();
    }

    /// <summary>
    /// Replaces _guildRank with the ack's items and shows _txtNoRank when the list is empty; my_no
    /// above 0 is shown as a number, otherwise the TerriTory_4 text goes into the same format.
    /// </summary>
    void UpdateRank(object obj)
    {
        GeneralRankListInfo info = (GeneralRankListInfo) obj;
        _guildRank = info.items;
        _listRank.numItems = _guildRank.Count;
        _txtNoRank.visible = (_guildRank.Count <= 0);
        if (info.my_no > 0)
        {
            _txtMyRank.text = LanguageManager.GetFormat("TerriTory_6", info.my_no);
        }
        else
        {
            _txtMyRank.text = LanguageManager.GetFormat("TerriTory_6", LanguageManager.Get("TerriTory_4"));
        }
    }

    /// <summary>
    /// Stopping both timers ends their callbacks writing into the hidden view.
    /// </summary>
    public override void OnHide()
    {
        StopKaiHuangTimer();
        StopDeclareTimer();
    }

    /// <summary>
    /// These two listeners are removed in OnRemoveUIListener; OnTerriInfo calls UpdateCurInfo
    /// directly, and its event payload is ignored.
    /// </summary>
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.RankOnrankAck, UpdateRank);
        AddListener(UIEventType.OnTerriInfo, UpdateCurInfo);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.RankOnrankAck, UpdateRank);
        RemoveListener(UIEventType.OnTerriInfo, UpdateCurInfo);
    }
}
