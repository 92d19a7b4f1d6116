/*
 * Drives a season sub-view. It loads the current season's stages from the stage table and lets the
 * player pick one. The middle panel's ctStage controller then switches between four pages: a
 * normal page (world level, world event, a jiesuan countdown, a preview character model and
 * title), a jiesuan page with three top-three rank lists, a match page and a public page for the
 * final stage. Stage changes go through OnSelectStage, reached from InitStageList (on show, day
 * reset and timer expiry), from stage clicks, and from the OnSeasonInfo event that answers
 * SendReqSeasonInfo. Rank replies arrive through RankOnrankAck into UpdateRank. Four countdown
 * timers are each stopped before being replaced, and all four stop on hide.
 */
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using Google.Protobuf.Collections;

/// <summary>
/// Holds the selected stage as shared state: OnSelectStage writes _curSelectedIndex, _curStageMeta
/// and the jiesuan flags, and the page builders, timers and rank handler read them afterwards.
/// </summary>
public class SeasonSubView : UISubViewBase
{
    /// <summary>
    /// Generated wrapper over the view's children; it is built in OnInitUIMid and every other
    /// member reaches controls through it, so it must exist before OnCreate runs.
    /// </summary>
    private MidSeasonSubView _uiMid;
    /// <summary>
    /// Stages of the current season in table order. Index positions here match the stage list
    /// items, and the last entry is treated as the final match/public stage.
    /// </summary>
    private List<SeasonStageMeta> _stages;
    private List<string> _newFuncs;
    /// <summary>
    /// Index of the stage whose id equals the model's current stage. It stays unchanged when the
    /// player browses other stages, so comparisons against it decide past, current and future.
    /// </summary>
    private int _curStageIndex = 0;
    /// <summary>
    /// Index the player is viewing. A rejected click on the last stage restores the list selection
    /// to it, and GetNextJieSuanTime starts its scan from it.
    /// </summary>
    private int _curSelectedIndex = 0;
    /// <summary>
    /// Counts down to the start of the stage right after the current one and drives stageCountDown
    /// through OnTimer.
    /// </summary>
    Timer _stageTimer;
    /// <summary>
    /// Counts down to the next reward-stage time and drives _txtCountDown through OnTimer2; when it
    /// expires the whole list is rebuilt.
    /// </summary>
    Timer _jiesuanTimer;
    /// <summary>
    /// Counts down to the next season's begin time on the public page via OnTimer3.
    /// </summary>
    Timer _nextSeasonTimer;
    /// <summary>
    /// Counts down to the world event's start or end via OnTimer4; _isEndCountDown tells which.
    /// </summary>
    Timer _worldEventTimer;
    /// <summary>
    /// Stage meta last passed to OnSelectStage. OnClickGoTask, UpdateRank, UpdateJieSuanShow and
    /// OnTimer4 read it, so it is null until the first selection.
    /// </summary>
    SeasonStageMeta _curStageMeta;


    /// <summary>
    /// 本服第一
    /// </summary>
    GLabel _No1Guild;
    /// <summary>
    /// Shows my_no of the PVE rank reply on the normal page, or the Season_23 text when that value
    /// is not positive.
    /// </summary>
    GLabel _No1PVE;
    /// <summary>
    /// Shows my_no of the PVP rank reply on the normal page, or the Season_23 text when that value
    /// is not positive.
    /// </summary>
    GLabel _No1PVP;

    /// <summary>
    /// 世界等级
    /// </summary>
    GLabel _labWorldLv;
    /// <summary>
    /// 倒计时
    /// </summary>
    GTextField _txtCountDown;
    /// <summary>
    /// Background behind _txtCountDown. It is hidden together with the cleared text when a past
    /// stage is viewed.
    /// </summary>
    GImage _imgCountBG;
    /// <summary>
    /// 查看更多排行
    /// </summary>
    GButton _btnMore;

    /// <summary>
    /// 奖励预览
    /// </summary>
    GList _listReward;
    /// <summary>
    /// 世界事件
    /// </summary>
    GLabel _labWorldEvent;
    /// <summary>
    /// 世界事件倒计时
    /// </summary>
    GTextField _txtTime;
    /// <summary>
    /// 奖励
    /// </summary>
    GGroup _award;
    /// <summary>
    /// 世界事件状态
    /// </summary>
    Controller _ctState;
    /// <summary>
    /// 前往
    /// </summary>
    GButton _btnGo;

    /// <summary>
    /// 角色名
    /// </summary>
    GTextField _txtModelName;
    /// <summary>
    /// 角色模型
    /// </summary>
    CommonModelCom _commonModelCom;
    /// <summary>
    /// 角色称号
    /// </summary>
    CommonTitleCom _commonTitleCom;
    /// <summary>
    /// 当前模拟数据
    /// </summary>
    PlayerPropertyData _heroData;
    /// <summary>
    /// 角色模型拖动事件
    /// </summary>
    private GGraph _modelTouch;

    /// <summary>
    /// 结算提示
    /// </summary>
    GTextField _txtTip;
    /// <summary>
    /// 公会排行榜
    /// </summary>
    GList _guildTopList;
    /// <summary>
    /// pvp排行榜
    /// </summary>
    GList _pvpTopList;
    /// <summary>
    /// pve排行榜
    /// </summary>
    GList _pveTopList;
    /// <summary>
    /// 结算类型
    /// </summary>
    GTextField _txtJiesuanType;

    /// <summary>
    /// Match page description; UpdateMatchShow formats it from the stage's EndText with the last
    /// jiesuan time.
    /// </summary>
    GTextField _txtMatchDes;
    /// <summary>
    /// Public page description, built from EndText the same way as the match page.
    /// </summary>
    GTextField _txtPublicDes;
    /// <summary>
    /// Countdown to the next season's begin time on the public page, or the Season_70 text once
    /// that time has passed or is unknown.
    /// </summary>
    GTextField _txtNextTime;
    /// <summary>
    /// Lists the servers returned by GetNextSeaonMatchServer, joined with commas.
    /// </summary>
    GTextField _txtNextServer;
    /// <summary>
    /// Shows the zone name found for this server id in the server-season table.
    /// </summary>
    GTextField _txtNextZone;

    /// <summary>
    /// Set to 0 when there are no next-season match servers and to 1 otherwise.
    /// </summary>
    Controller _ctCross;
    GButton _btnCrossTip;

    /// <summary>
    /// Chooses OnTimer4's text and its action at zero: true means counting to the world event's
    /// end, false means counting to its start.
    /// </summary>
    bool _isEndCountDown = false;
    /// <summary>
    /// True when the selected stage is the last jiesuan stage. It picks the Season_54 tip over
    /// Season_25 and suppresses the merge tip.
    /// </summary>
    bool _isFinalJiesuan;
    /// <summary>
    /// Side result of GetNextJieSuanTime: true when the next reward stage at or after the selection
    /// is the last jiesuan stage. OnTimer2 uses it to pick Season_66 over Season_24.
    /// </summary>
    bool _isNextFinalJiesuan;
    /// <summary>
    /// 是否已经切换到新赛季
    /// </summary>
    bool _isChangeToNewSeason = false;
    /// <summary>
    /// True only when the selected non-final stage is the current stage. It gates the world-event
    /// countdowns; OnShow resets it, and selecting the final stage leaves it unchanged.
    /// </summary>
    bool _isCur;

    /// <summary>
    /// Text rows for listTerri, rebuilt by SetTerritoryOpenInfo on each selection.
    /// </summary>
    List<string> _terriOpen = new List<string>();
    /// <summary>
    /// Top rows of the guild rank reply; filled only while the jiesuan page is shown and read by
    /// OnGuildTopItemRender.
    /// </summary>
    List<RankDataInfo> _guildData = new List<RankDataInfo>();
    List<RankDataInfo> _pvpData = new List<RankDataInfo>();
    List<RankDataInfo> _pveData = new List<RankDataInfo>();
    #region 界面基类
    /// <summary>
    /// Creates the child wrapper. It runs before OnCreate, which assumes _uiMid is already set.
    /// </summary>
    public override void OnInitUIMid()
    {
        _uiMid = new MidSeasonSubView(view);
    }

    /// <summary>
    /// Caches child controls and wires handlers once. Renderers are assigned here, so setting
    /// numItems on a list later invokes the matching render method for each slot.
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        // Each stage item stores its index in data (see OnStageItemRender), which the click
        // handler reads back.
        _uiMid.stageList.itemRenderer = OnStageItemRender;
        _uiMid.stageList.onClickItem.Set(OnClickStageItem);

        _No1Guild = _uiMid.comNormal.GetChild("No1Guild").asLabel;
        _No1PVE = _uiMid.comNormal.GetChild("No1PVE").asLabel;
        _No1PVP = _uiMid.comNormal.GetChild("No1PVP").asLabel;
        _labWorldLv = _uiMid.comNormal.GetChild("labWorldLv").asLabel;
        _txtCountDown = (_uiMid.comNormal.GetChild("txtCountDown") as GTextField);
        _imgCountBG = (_uiMid.comNormal.GetChild("n19") as GImage);
        _btnMore = _uiMid.comNormal.GetChild("btnMore").asButton;

        _labWorldEvent = _uiMid.comNormal.GetChild("labWorldEvent").asLabel;
        _txtTime = (_labWorldEvent.GetChild("txtTime") as GTextField);
        _listReward = (_labWorldEvent.GetChild("listReward") as GList);
        _award = (_labWorldEvent.GetChild("award") as GGroup);
        _ctState = _labWorldEvent.GetController("ctState");

        _btnMore.onClick.Set(OnClickBtnMore);

        _btnGo = _uiMid.comNormal.GetChild("btnGo").asButton;
        _txtModelName = _uiMid.comNormal.GetChild("txtModelName").asTextField;
        _commonModelCom = (_uiMid.comNormal.GetChild("commodel").asCom as CommonModelCom);
        _commonTitleCom = (_uiMid.comNormal.GetChild("comTitle").asCom as CommonTitleCom);
        _modelTouch = (_uiMid.comNormal.GetChild("modelTouch") as GGraph);

        _btnGo.onClick.Set(OnClickGoTask);

        _txtTip = _uiMid.comJieSuan.GetChild("txtTip").asTextField;
        _txtJiesuanType = _uiMid.comJieSuan.GetChild("txtJiesuanType").asTextField;
        _guildTopList = (_uiMid.comJieSuan.GetChild("guildTopList") as GList);
        _pvpTopList = (_uiMid.comJieSuan.GetChild("pvpTopList") as GList);
        _pveTopList = (_uiMid.comJieSuan.GetChild("pveTopList") as GList);
        _guildTopList.itemRenderer = OnGuildTopItemRender;
        _pvpTopList.itemRenderer = OnPVPTopItemRender;
        _pveTopList.itemRenderer = OnPVETopItemRender;

        _txtMatchDes = _uiMid.comMatch.GetChild("txtDes").asTextField;  
        _txtPublicDes = _uiMid.comPublic.GetChild("txtDes").asTextField;
        _txtNextTime = _uiMid.comPublic.GetChild("txtNextTime").asTextField;
        _txtNextServer = _uiMid.comPublic.GetChild("txtNextServer").asTextField;
        _txtNextZone = _uiMid.comPublic.GetChild("txtNextZone").asTextField;

        _ctCross = _uiMid.comPublic.GetController("ctCross");
        _btnCrossTip = _uiMid.comPublic.GetChild("btnCrossTip").asButton;

        _btnCrossTip.onClick.Set(OnClickCrossTip);

        _uiMid.btnShowPreview.onClick.Set(OnClickBtnPreview);
        _uiMid.btnTerri.onClick.Set(OnClickBtnTerri);
        _uiMid.listTerri.itemRenderer = OnTerriOpenRender;
    }

    /// <summary>
    /// Opens the interface help entry KFseason_Tips1.
    /// </summary>
    void OnClickCrossTip(EventContext context)
    {
        Singleton<ToolManager>.Instance.ShowInterfaceHelpById("KFseason_Tips1", null);
    }

    /// <summary>
    /// Renders one territory-opening text row; even rows get a visible background, so rows
    /// alternate.
    /// </summary>
    void OnTerriOpenRender(int index, GObject item)
    {
        var str = _terriOpen[index];
        var go = item as GLabel;
        go.title = str;
        var bg = go.GetChild("imgBg").asImage;
        bg.visible = index % 2 == 0;
    }

    /// <summary>
    /// Opens the new-season preview panel.
    /// </summary>
    void OnClickBtnPreview(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SeasonNewSeasonView, 0, false, true);
    }

    /// <summary>
    /// Opens the map panel with argument 1.
    /// </summary>
    void OnClickBtnTerri(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.MapView, 1, true);

    }

    /// <summary>
    /// Starts the first available task of the selected stage's world event. It first tries the
    /// stage's own TaskId in local task data. If that task is absent, it tries the season task's
    /// PostTask ids in order. The first one found hides the season view and starts the task; if
    /// none is found, nothing happens.
    /// </summary>
    void OnClickGoTask(EventContext context)
    {
        if (_curStageMeta == null)
        {
            return;
        }
        TaskData taskData = Singleton<TaskModule>.Instance.GetTaskDataById(_curStageMeta.TaskId);
        if (taskData != null)
        {
            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.SeasonView, false);
            Singleton<TaskModule>.Instance.StartHandleTask(taskData);
            return;
        }
        // Lookup keys for the season task table are the task id plus the current season number.
        GameData gameData = new GameData();
        gameData["taskId"] = _curStageMeta.TaskId;
        gameData["season"] = Singleton<SeasonModel>.Instance.GetCurSeason();
        SeasonTaskMeta task = Singleton<DaoManager>.Instance.Query(DBName.SeasonTaskDB, gameData, true) as SeasonTaskMeta;
        foreach (var info in task.PostTask)
        {
            taskData = Singleton<TaskModule>.Instance.GetTaskDataById(info);
            if (taskData != null)
            {
                MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.SeasonView, false);
                Singleton<TaskModule>.Instance.StartHandleTask(taskData);
                return;
            }
        }
    }

    /// <summary>
    /// Renders one guild slot of the top-three list. The slot index is remapped first, so slot 0
    /// shows rank index 1, slot 1 shows rank index 0 and slot 2 stays 2. The same remapped value
    /// selects the ctRank look. Missing entries show Season_23, and an entry with an empty name
    /// shows Season_34.
    /// </summary>
    private void OnGuildTopItemRender(int index, GObject item)
    {
        GLabel rank = item as GLabel;
        Controller ctRank = rank.GetController("ctRank");
        Controller ctRankType = rank.GetController("ctRankType");
        index = ConvertIndexToRank(index);
        ctRank.selectedIndex = index;
        // ctRankType 0, 1 and 2 distinguish the guild, PVP and PVE lists, which share one item
        // template.
        ctRankType.selectedIndex = 0;
        if (_guildData.Count == 0 || index > _guildData.Count - 1)
        {
            rank.title = LanguageManager.Get("Season_23");
        }
        else
        {
            RankDataInfo info = _guildData[index];
            if (string.IsNullOrEmpty(info.name))
            {
                rank.title = LanguageManager.Get("Season_34");
            }
            else
            {
                rank.title = info.name;
            }
        }
    }

    /// <summary>
    /// Same remapping as the guild list; an empty name is shown as is, with no fallback text.
    /// </summary>
    void OnPVPTopItemRender(int index, GObject item)
    {
        GLabel rank = item as GLabel;
        Controller ctRank = rank.GetController("ctRank");
        Controller ctRankType = rank.GetController("ctRankType");
        index = ConvertIndexToRank(index);
        ctRank.selectedIndex = index;
        ctRankType.selectedIndex = 1;
        if (_pvpData.Count == 0 || index > _pvpData.Count - 1)
        {
            rank.title = LanguageManager.Get("Season_23");
        }
        else
        {
            RankDataInfo info = _pvpData[index];
            rank.title = info.name;
        }
    }

    /// <summary>
    /// Same remapping as the guild list, reading _pveData.
    /// </summary>
    void OnPVETopItemRender(int index, GObject item)
    {
        GLabel rank = item as GLabel;
        Controller ctRank = rank.GetController("ctRank");
        Controller ctRankType = rank.GetController("ctRankType");
        index = ConvertIndexToRank(index);
        ctRank.selectedIndex = index;
        ctRankType.selectedIndex = 2;
        if (_pveData.Count == 0 || index > _pveData.Count - 1)
        {
            rank.title = LanguageManager.Get("Season_23");
        }
        else
        {
            RankDataInfo info = _pveData[index];
            rank.title = info.name;
        }
    }

    /// <summary>
    /// Opens the season view panel with argument 2.
    /// </summary>
    void OnClickBtnMore(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SeasonView, 2);
    }

    /// <summary>
    /// Stage click handler. The last stage can be entered only when it is also the current stage.
    /// Otherwise a Season_55 tip is shown and the list selection is put back on the stage that was
    /// showing, so the highlight and the page stay in step.
    /// </summary>
    void OnClickStageItem(EventContext context)
    {
        int index = (int)(context.data as GButton).data;
        if (index == _stages.Count - 1)
        {
            if (index != _curStageIndex)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Season_55");
                _uiMid.stageList.selectedIndex = _curSelectedIndex;
                return;
            }
        }
        OnSelectStage(index);
    }

    /// <summary>
    /// Stores the index in btn.data for OnClickStageItem. ctState takes the model's stage state
    /// cast to int, and ctStageType is 1 for reward stages (RewardId not 0) and 0 otherwise.
    /// </summary>
    void OnStageItemRender(int index, GObject item)
    {
        GButton btn = item as GButton;
        SeasonStageMeta stage = _stages[index];
        btn.data = index;
        btn.icon = stage.IconId;
        btn.title = stage.SeasonstageName;
        Controller ctState = btn.GetController("ctState");
        Controller ctType = btn.GetController("ctStageType");
        SeasonStageState state = Singleton<SeasonModel>.Instance.GetStageState(stage.SeasonstageId);
        ctState.selectedIndex = (int)state;

        int stageType = 0;
        if (stage.RewardId != 0)
        {
            stageType = 1;
        }
        ctType.selectedIndex = stageType;
    }

    /// <summary>
    /// Clears the per-show flags, asks the server for season info and builds the list from local
    /// data at once. The OnSeasonInfo reply later re-runs OnSelectStage through UpdateStage.
    /// </summary>
    public override void OnShow(object obj = null)
    {
        _isCur = false;
        _isChangeToNewSeason = false;
        Singleton<SeasonModule>.Instance.SendReqSeasonInfo();
        InitStageList();
    }

    #endregion

    /// <summary>
    /// 请求各个榜
    /// </summary>
    void ReqAllRankData(int version = 0)
    {
        //RankType.RANKING_TYPE_LEGION_LEVEL
        Singleton<RankingModule>.Instance.SendGetCommonRankingReq(20103, 1, 3, version);
        //竞技场 RankType.RANKING_TYPE_PVP_CAPACITY
        Singleton<RankingModule>.Instance.SendGetCommonRankingReq(20102, 1, 3, version);
        //RankType.RANKING_TYPE_PVE_BATTLE_CAPACITY
        Singleton<RankingModule>.Instance.SendGetCommonRankingReq(20101, 1, 3, version);
    }

    /// <summary>
    /// 处理排行榜数据
    /// </summary>
    private void UpdateRank(object obj = null)
    {
        // Handles every RankOnrankAck reply, one rank id per call. isLastStage is read from the
        // page shown when the reply arrives. On the jiesuan page of a reward stage the reply's
        // items replace the matching data list, and three slots are rendered. Otherwise only the
        // matching own-rank label is updated. Ids other than the three requested are ignored.
        if (obj == null)
        {
            return;
        }
        GeneralRankListInfo info = (GeneralRankListInfo)obj;
        // Dereferences _curStageMeta, so replies are expected only after a stage has been
        // selected.
        bool isLastStage = _curStageMeta.RewardId != 0 && _uiMid.ctStage.selectedIndex == 1;
        if (info.rank_id == 20103)
        {
            if (isLastStage)
            {
                _guildData = (info).items;
                _guildTopList.numItems = 3;
            }
            else
            {
                if (info.my_no > 0)
                {
                    _No1Guild.title = info.my_no.ToString();
                }
                else
                {
                    _No1Guild.title = LanguageManager.Get("Season_23");
                }
            }
        }
        if (info.rank_id == 20102)
        {
            if (isLastStage)
            {
                _pvpData = (info).items;
                _pvpTopList.numItems = 3;
            }
            else
            {
                if (info.my_no > 0)
                {
                    _No1PVP.title = info.my_no.ToString();
                }
                else
                {
                    _No1PVP.title = LanguageManager.Get("Season_23");
                }
            }

        }
        if (info.rank_id == 20101)
        {
            if (isLastStage)
            {
                _pveData = (info).items;
                _pveTopList.numItems = 3;
            }
            else
            {
                if (info.my_no > 0)
                {
                    _No1PVE.title = info.my_no.ToString();
                }
                else
                {
                    _No1PVE.title = LanguageManager.Get("Season_23");
                }
            }
        }
    }

    /// <summary>
    /// 初始化剧情模块列表
    /// </summary>
    void InitStageList()
    {
        // Reloads the current season's stages and re-renders all stage items. It then selects,
        // scrolls to and opens the stage whose id matches the model's current stage, and records
        // its index as _curStageIndex. If no stage id matches, no selection is made and
        // _curStageIndex keeps its previous value.
        SeasonStageDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.SeasonStageDB) as SeasonStageDao;
        int season = Singleton<SeasonModel>.Instance.GetCurSeason();
        _stages = dao.QueryAllBySeason(season);
        _uiMid.stageList.numItems = _stages.Count;
        int curStage = Singleton<SeasonModel>.Instance.GetCurStage();
        for (int i = 0; i < _stages.Count; i++)
        {
            if (_stages[i].SeasonstageId == curStage)
            {
                _uiMid.stageList.selectedIndex = i;
                _uiMid.stageList.ScrollToView(i);
                _curStageIndex = i;
                OnSelectStage(i);
                break;
            }
        }
    }

    /// <summary>
    /// Lists what opens during the selected stage. The window runs from this stage's StartTime day
    /// up to, but not including, the next stage's StartTime day; the final stage has no upper
    /// bound. Example: starts 5 and 9 cover territories with open days 5 to 8.
    /// </summary>
    void SetTerritoryOpenInfo(SeasonStageMeta curStage, SeasonStageMeta nextStage)
    {
        int minTime = int.Parse(curStage.StartTime);
        int maxTime = int.MaxValue;
        if (nextStage != null)
            maxTime = int.Parse(nextStage.StartTime);

        var list = Singleton<DaoManager>.Instance.QueryAll(DBName.TerritoryDB);
        _terriOpen.Clear();
        int season = Singleton<SeasonModel>.Instance.GetCurSeason();
        for (int i = 0; i < list.Count; i++)
        {
            TerritoryMeta meta = list[i] as TerritoryMeta;
            if (meta.SeasonId == season)
            {
                // OpenTime is "day,clock". Its timestamp is season begin + (day - 1) days + clock
                // seconds - 5 hours; for day 3 with a clock of 36000 seconds, that is begin +
                // 172800 + 36000 - 18000 = begin + 190800.
                string[] sTimeArr = meta.OpenTime.Split(',');
                int day = int.Parse(sTimeArr[0]);
                if (minTime <= day && day < maxTime)
                {
                    int hour = Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(sTimeArr[1]) - 5 * 3600;
                    int timestamp = (int)Singleton<SeasonModel>.Instance.GetSeaonBeginTime() + (day - 1) * 24 * 60 * 60 + hour;
                    string str = Singleton<TimeManager>.Instance.GetDateTimeStrFromStamp(timestamp, LanguageManager.Get("TimeFormat_8"));
                    _terriOpen.Add(LanguageManager.GetFormat("TerriTory_77", meta.TerritoryName, str));
                }
            }
        }
        // The territory-war open day comes from the general unlock table for id 100028. A
        // season-specific unlock entry for the same id overrides it when one exists, and the war
        // line is added only if that day falls inside the window.
        int terriWarOpenDay = (Singleton<DaoManager>.Instance.Query(DBName.FunctionUnlockDB, 100028, true) as FunctionUnlockMeta).OpenDay;
        long key = SeasonFunctionUnlockDao.ConvertId(Singleton<SeasonModel>.Instance.GetCurSeason(), 100028);
        SeasonFunctionUnlockMeta seasonUnlockMeta = DaoManager.Instance.Query(DBName.SeasonFunctionUnlockDB, key, false) as SeasonFunctionUnlockMeta;
        if (seasonUnlockMeta != null)
        {
            terriWarOpenDay = seasonUnlockMeta.SeasonDay;
        }
        if (minTime <= terriWarOpenDay && terriWarOpenDay < maxTime)
        {
            int terriWarOpenTime = Singleton<TerritoryModel>.Instance.GetTerriWarFunOpenTime();
            string str = LanguageManager.GetFormat("TerriTory_79", Singleton<TimeManager>.Instance.GetDateTimeStrFromStamp(terriWarOpenTime, LanguageManager.Get("TimeFormat_9")));
            _terriOpen.Add(str);
        }
        _uiMid.listTerri.numItems = _terriOpen.Count;
        // ctTerriOpen 1 shows the territory block only when at least one row was produced.
        _uiMid.ctTerriOpen.selectedIndex = _terriOpen.Count > 0 ? 1 : 0;
    }

    /// <summary>
    /// 选总的剧情
    /// </summary>
    /// <param name="index"></param>
    void OnSelectStage(int index)
    {
        // Central selection routine. It updates title, description and background, then picks a
        // page. The last stage shows the match or public page. Other stages are classed as past,
        // current or future against _curStageIndex, which sets the stage countdown and the rank
        // request version. Reward stages may show the jiesuan page. It ends by refreshing the
        // territory list for this stage's window.
        SeasonStageMeta meta = _stages[index];
        if (meta == null)
        {
            return;
        }
        // Set before the page builders run, because CheckMergeTipShow and the tip choice below
        // read it.
        _isFinalJiesuan = Singleton<SeasonModel>.Instance.GetIsLastJiesuanStage(meta.SeasonstageId);
        // Must be assigned before UpdateNormalShow and GetNextJieSuanTime, which scan and compare
        // from this index.
        _curSelectedIndex = index;
        _curStageMeta = meta;
        _uiMid.imgBg.url = meta.BackgroundImage;
        _uiMid.txtStageDesc.text = meta.Description;
        _uiMid.stageTitle.text = meta.SeasonstageName;

        // The final stage has no rank request or stage countdown; IsMatch alone chooses between
        // the match page (2) and the public page (3).
        if (index == _stages.Count - 1)
        {
            //匹配赛
            if (Singleton<SeasonModel>.Instance.IsMatch())
            {
                _uiMid.ctStage.selectedIndex = 2;
                UpdateMatchShow(meta);
            }
            else
            {
                _uiMid.ctStage.selectedIndex = 3;
                UpdatePublicShow(meta);
            }
            _uiMid.txtMergeTip.visible = false;
            _uiMid.imgTipBg.visible = false;
        }
        else
        {
            _isCur = index == _curStageIndex;
            _uiMid.ctShowTime.selectedIndex = 0;
            // Past stages show the Season_13 text with no timer and request ranks versioned by
            // their stage id.
            if (index < _curStageIndex)
            {
                StopTimer();
                _uiMid.stageCountDown.text = LanguageManager.Get("Season_13");
                ReqAllRankData(meta.SeasonstageId);
            }
            else
            {
                StopTimer();
                // Only the stage right after the current one gets a live countdown to its start
                // (begin + (StartTime - 1) days, with no hour offset). The current stage and
                // stages further ahead switch ctShowTime to 1 instead.
                if (index == _curStageIndex + 1)
                {
                    long time = Singleton<SeasonModel>.Instance.GetSeaonBeginTime() + (int.Parse(meta.StartTime) - 1) * (24 * 3600);
                    _stageTimer = Singleton<TimeManager>.Instance.StartTimer(time - Singleton<TimeManager>.Instance.ServerTimeSecInt, 1, OnTimer);
                }
                else
                {
                    _uiMid.ctShowTime.selectedIndex = 1;
                }
                ReqAllRankData(0);
            }
            // Non-reward stages always use the normal page. For index 2 or more the merge tip is
            // judged on the previous stage; for index 0 or 1 it is judged on the stage itself,
            // which hides it since RewardId is 0.
            if (meta.RewardId == 0)
            {
                UpdateNormalShow(meta);
                if (index - 1 > 0)
                {
                    CheckMergeTipShow(_stages[index - 1], false);
                }
                else
                {
                    CheckMergeTipShow(meta, false);
                }
            }
            else
            {
                // A reward stage keeps the normal page, with its countdown, while the next reward
                // time is still ahead and the stage is not in the past. Otherwise it shows the
                // jiesuan page with a tip dated at this stage's own reward time.
                if (GetNextJieSuanTime() - Singleton<TimeManager>.Instance.ServerTimeSecInt > 0 && index >= _curStageIndex)
                {
                    UpdateNormalShow(meta);
                }
                else
                {
                    string[] jiesuanTime = meta.RewardTime.Split(',');
                    long time = Singleton<SeasonModel>.Instance.GetSeaonBeginTime() + 60 * 60 * 24 * (int.Parse(jiesuanTime[0]) - 1) + Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(jiesuanTime[1]) - 5 * 3600;
                    if (_isFinalJiesuan)
                    {
                        _txtTip.text = LanguageManager.GetFormat("Season_54", Singleton<TimeManager>.Instance.ConvertToDateTimeStr(time, "yyyy-MM-dd HH:mm:ss"));
                    }
                    else
                    {
                        _txtTip.text = LanguageManager.GetFormat("Season_25", Singleton<TimeManager>.Instance.ConvertToDateTimeStr(time, "yyyy-MM-dd HH:mm:ss"));
                    }
                    UpdateJieSuanShow();
                }
                // The merge tip shows for a reward stage only when it is the model's current
                // stage.
                if (meta.SeasonstageId == Singleton<SeasonModel>.Instance.GetCurStage())
                {
                    CheckMergeTipShow(meta);
                }
                else
                {
                    _uiMid.txtMergeTip.visible = false;
                    _uiMid.imgTipBg.visible = false;
                }
            }
        }

        // The next stage, if any, bounds the territory window; for the last index it stays null
        // and the window is open-ended.
        SeasonStageMeta nextMeta = null;
        if (index + 1 < _stages.Count)
        {
            nextMeta = _stages[index + 1];
        }
        SetTerritoryOpenInfo(meta, nextMeta);
    }

    /// <summary>
    /// Shows the merge-server tip only when the given stage is a reward stage, the selection is not
    /// the final jiesuan stage, the model reports that merging is needed and the server has not
    /// already merged for the season. Season_75 is used for the current stage and Season_76
    /// otherwise.
    /// </summary>
    void CheckMergeTipShow(SeasonStageMeta meta, bool isCurStage = true)
    {
        bool needMergeServer = Singleton<SeasonModel>.Instance.CheckIsNeedMergeServer();
        if (meta.RewardId == 0 || _isFinalJiesuan || !needMergeServer)
        {
            _uiMid.txtMergeTip.visible = false;
            _uiMid.imgTipBg.visible = false;
            return;
        }
        if (Singleton<SeasonModel>.Instance.IsSeasonOneMergedServer())
        {
            _uiMid.txtMergeTip.visible = false;
            _uiMid.imgTipBg.visible = false;
            return;
        }
        _uiMid.txtMergeTip.visible = true;
        _uiMid.imgTipBg.visible = true;
        if (isCurStage)
        {
            _uiMid.txtMergeTip.text = LanguageManager.Get("Season_75");
        }
        else
        {
            _uiMid.txtMergeTip.text = LanguageManager.Get("Season_76");
        }
    }

    /// <summary>
    /// Fills the normal page and starts the jiesuan countdown only when the next reward time is
    /// still ahead and the viewed stage is not in the past. The old timer is stopped in both
    /// branches, so at most one runs. Past stages get a blank countdown with a hidden background.
    /// </summary>
    void UpdateNormalShow(SeasonStageMeta meta)
    {
        _uiMid.ctStage.selectedIndex = 0;
        _labWorldLv.title = meta.LevelLimit.ToString();
        UpdateWorldEventShow(meta);
        int time = GetNextJieSuanTime();
        if (time > Singleton<TimeManager>.Instance.ServerTimeSecInt && _curSelectedIndex >= _curStageIndex)
        {
            StopTimer2();
            _jiesuanTimer = Singleton<TimeManager>.Instance.StartTimer(time - Singleton<TimeManager>.Instance.ServerTimeSecInt, 1, OnTimer2);
        }
        else
        {
            StopTimer2();
        }
        if (_curSelectedIndex < _curStageIndex)
        {
            _txtCountDown.text = "";
            _imgCountBG.visible = false;
        }
        else
        {
            _imgCountBG.visible = true;
        }
        UpdateCharModel();
        UpdateCharTitle();
    }

    /// <summary>
    /// Collects the rewards of the season task's first task step and of every PostTask id, each
    /// read from step 1 in the task table. Empty Reward strings are skipped, and the combined list
    /// goes through MargeItemRewards before it is returned.
    /// </summary>
    private List<ItemInfo> GetTaskReward(SeasonTaskMeta seasonTask)
    {
        List<ItemInfo> rewards = new List<ItemInfo>();
        GameData gameData = new GameData();
        gameData["taskId"] = seasonTask.TaskId;
        gameData["taskStep"] = 1;
        var task = Singleton<DaoManager>.Instance.Query(DBName.TaskDB, gameData, true) as TaskMeta;
        if (!string.IsNullOrEmpty(task.Reward))
        {
            rewards.AddRange(Singleton<ToolManager>.Instance.GetAwardData(task.Reward));
        }
        if (seasonTask.PostTask.Count > 0)
        {
            for (int i = 0; i < seasonTask.PostTask.Count; i++)
            {
                int postTask = seasonTask.PostTask.ElementAt(i);
                gameData["taskId"] = postTask;
                task = Singleton<DaoManager>.Instance.Query(DBName.TaskDB, gameData, true) as TaskMeta;
                if (!string.IsNullOrEmpty(task.Reward))
                {
                    rewards.AddRange(Singleton<ToolManager>.Instance.GetAwardData(task.Reward));
                }
            }
        }
        rewards = Singleton<ToolManager>.Instance.MargeItemRewards(rewards);
        return rewards;
    }

    /// <summary>
    /// Builds the world-event block from the stage's season task; a TaskId of 0 leaves the block
    /// untouched. Start and end times use the begin-time formula. Before the start, only the
    /// current stage counts down to it. While running, a countdown to the end and the go button
    /// appear for the current stage or a task in the During state. After the end, ctState is 1 for
    /// a finished task and 2 otherwise.
    /// </summary>
    void UpdateWorldEventShow(SeasonStageMeta meta)
    {
        if (meta.TaskId != 0)
        {
            GameData gameData = new GameData();
            gameData["taskId"] = meta.TaskId;
            gameData["season"] = meta.SeasonId;
            var seasonTask = Singleton<DaoManager>.Instance.Query(DBName.SeasonTaskDB, gameData, true) as SeasonTaskMeta;
            // The same key set is reused with taskStep added, so the task table query carries the
            // taskId, season and taskStep keys together.
            gameData["taskStep"] = 1;
            var task = Singleton<DaoManager>.Instance.Query(DBName.TaskDB, gameData, true) as TaskMeta;
            _labWorldEvent.title = task.TaskName;
            var reward = GetTaskReward(seasonTask);
            _award.visible = reward.Count > 0;
            if (reward.Count > 0)
            {
                Singleton<UIHelper>.Instance.SetItemList(_listReward, reward, true);
            }
            int startTimestamp = (int)Singleton<SeasonModel>.Instance.GetSeaonBeginTime();
            string[] sTimeArr = seasonTask.BeginTime.Split(',');
            startTimestamp += 24 * 60 * 60 * (int.Parse(sTimeArr[0]) - 1) + Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(sTimeArr[1]) - 5 * 3600;

            // Resets timer, state, button and text first, so each branch below starts from a blank
            // block.
            StopTimer4();
            _ctState.selectedIndex = 0;
            _btnGo.visible = false;
            _txtTime.text = "";
            if (startTimestamp > Singleton<TimeManager>.Instance.ServerTimeSecInt)
            {
                if (_isCur)
                {
                    _worldEventTimer = Singleton<TimeManager>.Instance.StartTimer(startTimestamp - Singleton<TimeManager>.Instance.ServerTimeSecInt, 1, OnTimer4);
                    _isEndCountDown = false;
                    // Called once by hand so the text is filled at once instead of after the first
                    // timer tick.
                    OnTimer4(startTimestamp - Singleton<TimeManager>.Instance.ServerTimeSecInt, false);
                }
            }
            else
            {
                // A Finish state selects ctState 1 even while the event is still running.
                EnumSeasonTaskState taskState = Singleton<SeasonModel>.Instance.GetSeasonTaskState(seasonTask);
                //本阶段内
                int endTimestamp = (int)Singleton<SeasonModel>.Instance.GetSeaonBeginTime();
                sTimeArr = seasonTask.EndTime.Split(',');
                endTimestamp += 24 * 60 * 60 * (int.Parse(sTimeArr[0]) - 1) + Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(sTimeArr[1]) - 5 * 3600;
                if (endTimestamp > Singleton<TimeManager>.Instance.ServerTimeSecInt)
                {
                    if (_isCur || taskState == EnumSeasonTaskState.During)
                    {
                        _worldEventTimer = Singleton<TimeManager>.Instance.StartTimer(endTimestamp - Singleton<TimeManager>.Instance.ServerTimeSecInt, 1, OnTimer4);
                        _isEndCountDown = true;
                        _btnGo.visible = true;
                        OnTimer4(endTimestamp - Singleton<TimeManager>.Instance.ServerTimeSecInt, false);
                    }
                    if (taskState == EnumSeasonTaskState.Finish)
                    {
                        _ctState.selectedIndex = 1;
                    }
                }
                else
                {
                    _txtTime.text = LanguageManager.Get("Season_52");
                    //活动已结束可能没在本地状态中
                    if (taskState == EnumSeasonTaskState.Finish)
                    {
                        _ctState.selectedIndex = 1;
                    }
                    else
                    {
                        _ctState.selectedIndex = 2;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Switches to the jiesuan page; the type label is Season_57 for the last jiesuan stage and
    /// Season_56 otherwise.
    /// </summary>
    void UpdateJieSuanShow()
    {
        _uiMid.ctStage.selectedIndex = 1;
        bool isLast = Singleton<SeasonModel>.Instance.GetIsLastJiesuanStage(_curStageMeta.SeasonstageId);
        if (isLast)
        {
            _txtJiesuanType.text = LanguageManager.Get("Season_57");
        }
        else
        {
            _txtJiesuanType.text = LanguageManager.Get("Season_56");
        }
    }

    /// <summary>
    /// EndText is used as a format string whose {0} receives the last jiesuan time wrapped in a
    /// colour markup tag.
    /// </summary>
    void UpdateMatchShow(SeasonStageMeta meta)
    {
        int time = GetLastJiesuanTime();
        string timeText = "[color=#628d3e]" + Singleton<TimeManager>.Instance.ConvertToDateTimeStr(time, "yyyy-MM-dd HH:mm:ss") + "[/color]";
        _txtMatchDes.text = string.Format(meta.EndText, timeText);
    }

    /// <summary>
    /// Fills the public page: the description, the next-season match servers (ctCross 0 when
    /// empty), this server's next zone, and a countdown to the next season.
    /// </summary>
    void UpdatePublicShow(SeasonStageMeta meta)
    {
        int time = GetLastJiesuanTime();
        string timeText = "[color=#628d3e]" + Singleton<TimeManager>.Instance.ConvertToDateTimeStr(time, "yyyy-MM-dd HH:mm:ss") + "[/color]";
        string[] realStr = meta.EndText.Split('|');
        _txtPublicDes.text = string.Format(meta.EndText, timeText);
        List<string> servers = Singleton<SeasonModel>.Instance.GetNextSeaonMatchServer();
        if (servers.Count == 0)
        {
            _ctCross.selectedIndex = 0;
        }
        else
        {
            _ctCross.selectedIndex = 1;
        }
        _txtNextServer.text = LanguageManager.GetFormat("Season_31", string.Join(',', servers));
        ServerSeasonMeta serverSeasonMeta = DaoManager.Instance.Query(DBName.ServerSeasonDB, Singleton<HeroModel>.Instance.ServerId, false) as ServerSeasonMeta;
        _txtNextZone.text = LanguageManager.GetFormat("Season_73", serverSeasonMeta.ZoneName);
        int nextTime = Singleton<SeasonModel>.Instance.GetNextSeaonBeginTime();
        if (nextTime > 0)
        {
            if (nextTime - Singleton<TimeManager>.Instance.ServerTimeSecInt > 0)
            {
                StopTimer3();
                _nextSeasonTimer = Singleton<TimeManager>.Instance.StartTimer(nextTime - Singleton<TimeManager>.Instance.ServerTimeSecInt, 1, OnTimer3);
            }
            else
            {
                _txtNextTime.text = LanguageManager.Get("Season_70");
                //补一下刷新榜
                if (!_isChangeToNewSeason)
                {
                    _isChangeToNewSeason = true;
                    InitStageList();
                }
            }
        }
        else
        {
            _txtNextTime.text = LanguageManager.Get("Season_70");
        }
    }

    /// <summary>
    /// Scans from the selected index for the first reward stage and returns its reward time: begin
    /// + (day - 1) * 86400 + clock seconds - 5 hours. It also sets _isNextFinalJiesuan. If no
    /// reward stage follows, the plain season begin time is returned and id 0 is checked.
    /// </summary>
    int GetNextJieSuanTime()
    {
        int time = (int)Singleton<SeasonModel>.Instance.GetSeaonBeginTime();
        int id = 0;
        for (int i = _curSelectedIndex; i < _stages.Count; i++)
        {
            if (_stages[i].RewardId != 0)
            {
                string[] jiesuanTime = _stages[i].RewardTime.Split(',');
                time += 24 * 60 * 60 * (int.Parse(jiesuanTime[0]) - 1) + Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(jiesuanTime[1]) - 5 * 3600;
                id = _stages[i].SeasonstageId;
                break;
            }
        }

        if (Singleton<SeasonModel>.Instance.GetIsLastJiesuanStage(id))
        {
            _isNextFinalJiesuan = true;
        }
        else
        {
            _isNextFinalJiesuan = false;
        }
        return time;
    }

    /// <summary>
    /// Returns the reward time of the stage the model reports as the last jiesuan stage, using the
    /// same day and clock formula.
    /// </summary>
    int GetLastJiesuanTime()
    {
        //最后一个结算期
        int id = Singleton<SeasonModel>.Instance.GetLastJiesuanStage();
        SeasonStageMeta rewardMeta = Singleton<DaoManager>.Instance.Query(DBName.SeasonStageDB, id, true) as SeasonStageMeta;
        int time = (int)Singleton<SeasonModel>.Instance.GetSeaonBeginTime();
        string[] jiesuanTime = rewardMeta.RewardTime.Split(',');
        time += 24 * 60 * 60 * (int.Parse(jiesuanTime[0]) - 1) + Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(jiesuanTime[1]) - 5 * 3600;
        return time;
    }

    /// <summary>
    /// Tick for the next-stage start countdown. At zero or below the timer stops and the Season_13
    /// text replaces the countdown.
    /// </summary>
    void OnTimer(float leftTime, bool isEnd)
    {
        if (leftTime > 0)
        {
            _uiMid.stageCountDown.text = LanguageManager.GetFormat("Season_14", Singleton<TimeManager>.Instance.GetCountdownTime2((int)leftTime));
        }
        else
        {
            StopTimer();
            _uiMid.stageCountDown.text = LanguageManager.Get("Season_13");
        }
    }

    /// <summary>
    /// Tick for the jiesuan countdown. At zero, ranks are re-requested with version 0 and the stage
    /// list is rebuilt, so the view moves on to whichever stage the model now reports as current.
    /// </summary>
    void OnTimer2(float leftTime, bool isEnd)
    {
        if (leftTime > 0)
        {
            if (_isNextFinalJiesuan)
            {
                _txtCountDown.text = LanguageManager.GetFormat("Season_66", Singleton<TimeManager>.Instance.GetCountdownTime2((int)leftTime));
            }
            else
            {
                _txtCountDown.text = LanguageManager.GetFormat("Season_24", Singleton<TimeManager>.Instance.GetCountdownTime2((int)leftTime));
            }
        }
        else
        {
            StopTimer2();
            ReqAllRankData();
            InitStageList();
        }
    }

    /// <summary>
    /// Tick for the next-season countdown; at zero it stops and shows the Season_70 text.
    /// </summary>
    void OnTimer3(float leftTime, bool isEnd)
    {
        if (leftTime > 0)
        {
            _txtNextTime.text = LanguageManager.GetFormat("Season_32", Singleton<TimeManager>.Instance.GetCountdownTime2((int)leftTime));
        }
        else
        {
            StopTimer3();
            _txtNextTime.text = LanguageManager.Get("Season_70");
        }
    }

    /// <summary>
    /// Tick for the world-event countdown. An end countdown that reaches zero shows Season_52. A
    /// start countdown that reaches zero rebuilds the block from _curStageMeta, which then starts
    /// the end countdown.
    /// </summary>
    void OnTimer4(float leftTime, bool isEnd)
    {
        if (leftTime > 0)
        {
            if (_isEndCountDown)
            {
                _txtTime.text = LanguageManager.GetFormat("Season_51", Singleton<TimeManager>.Instance.GetCountdownTime2((int)leftTime));
            }
            else
            {
                _txtTime.text = LanguageManager.GetFormat("Season_50", Singleton<TimeManager>.Instance.GetCountdownTime2((int)leftTime));
            }
        }
        else
        {
            StopTimer4();
            if (_isEndCountDown)
            {
                _txtTime.text = LanguageManager.Get("Season_52");
            }
            else
            {
                UpdateWorldEventShow(_curStageMeta);
            }
        }
    }

    /// <summary>
    /// Each StopTimer variant stops its timer when one is running and clears the field, so it can
    /// be called whether or not a timer exists.
    /// </summary>
    void StopTimer()
    {
        if (_stageTimer != null)
        {
            _stageTimer.Stop();
        }
        _stageTimer = null;
    }

    void StopTimer2()
    {
        if (_jiesuanTimer != null)
        {
            _jiesuanTimer.Stop();
        }
        _jiesuanTimer = null;
    }

    void StopTimer3()
    {
        if (_nextSeasonTimer != null)
        {
            _nextSeasonTimer.Stop();
        }
        _nextSeasonTimer = null;
    }

    void StopTimer4()
    {
        if (_worldEventTimer != null)
        {
            _worldEventTimer.Stop();
        }
        _worldEventTimer = null;
    }

    /// <summary>
    /// Swaps the first two slots so rank index 0 lands in the middle slot: 0 returns 1, 1 returns
    /// 0, and any other value is returned unchanged.
    /// </summary>
    int ConvertIndexToRank(int index)
    {
        if (index == 0)
        {
            return 1;
        }
        if (index == 1)
        {
            return 0;
        }
        return index;
    }
    /// <summary>
    /// Clears cached stages and rank rows, stops all four timers and releases the model and title.
    /// OnShow rebuilds everything through InitStageList.
    /// </summary>
    public override void OnHide()
    {
        _stages.Clear();
        _guildData.Clear();
        _pveData.Clear();
        _pvpData.Clear();
        StopTimer();
        StopTimer2();
        StopTimer3();
        StopTimer4();
        _commonModelCom.ClearModel();
        _commonTitleCom.Clear();
    }

    /// <summary>
    /// Builds the preview character from the hero's job and sex. The property data is created once
    /// from an empty property set with a new char id, then reused; equipment is reapplied only when
    /// job or sex has changed. If no creation entry is found, _heroData stays null.
    /// </summary>
    private void UpdateCharModel()
    {
        EnumJob job = Singleton<HeroModel>.Instance.GetJob();
        EnumSex sex = Singleton<HeroModel>.Instance.GetSex();
        if (_heroData == null)
        {
            int id = CharacterCreationDao.ConvertId((int)sex, (int)job);
            var meta = Singleton<DaoManager>.Instance.Query(DBName.CharacterCreationDB, id, true) as CharacterCreationMeta;
            if (meta != null)
            {
                uint playerId = MonoSingleton<CharManager>.Instance.GetNewId();
                RepeatedField<NetCmd.PerProperty> properties = new RepeatedField<NetCmd.PerProperty>();
                _heroData = new PlayerPropertyData(properties, playerId);
                _heroData.SetIntValue(PropCode.Attr_Job, (int)job); ;
                _heroData.SetIntValue(PropCode.Attr_Sex, (int)sex);
                _heroData.SetIntValue(PropCode.Attr_CharOnUIClient, 0);
                SetEquip(_heroData);
            }
        }
        else
        {
            if (_heroData.GetJob() != job || _heroData.GetSex() != sex)
            {
                _heroData.SetIntValue(PropCode.Attr_Job, (int)job); ;
                _heroData.SetIntValue(PropCode.Attr_Sex, (int)sex);
                SetEquip(_heroData);
            }
        }
        _commonModelCom.ShowModel(ObjType.Player, _heroData, false);
    }
    /// <summary>
    /// Shows the current season's PvpTitle, scaled uniformly by the title's Scale3.
    /// </summary>
    private void UpdateCharTitle()
    {
        SeasonMeta meta = Singleton<DaoManager>.Instance.Query(DBName.SeasonDB, Singleton<SeasonModel>.Instance.GetCurSeason()) as SeasonMeta;
        TitleMeta titleMeta = Singleton<DaoManager>.Instance.Query(DBName.TitleDB, meta.PvpTitle) as TitleMeta;
        _commonTitleCom.scale = new UnityEngine.Vector2(titleMeta.Scale3, titleMeta.Scale3);
        _commonTitleCom.SetData(meta.PvpTitle, FillType.None, VertAlignType.Middle);
    }

    /// <summary>
    /// Dresses the preview from the season's JobTryAppr string. Entries are separated by ';' and
    /// have the form job:ids, with fashion ids separated by ','. For "1:101,102;2:201" and job 2,
    /// only fashion 201 is applied. Each fashion's EquipPos chooses the property slot, and unknown
    /// positions are ignored.
    /// </summary>
    private void SetEquip(PlayerPropertyData heroData)
    {
        var meta = Singleton<DaoManager>.Instance.Query(DBName.SeasonDB, Singleton<SeasonModel>.Instance.GetCurSeason()) as SeasonMeta;

        int job = (int)Singleton<HeroModel>.Instance.GetJob();
        string[] jobEquips = meta.JobTryAppr.Split(';');
        string curJobAppr = "";
        for (int i = 0; i < jobEquips.Length; i++)
        {
            string[] info = jobEquips[i].Split(':');
            if (int.Parse(info[0]) == job)
            {
                curJobAppr = info[1];
                break;
            }
        }
        // With no entry for this job, the method returns before the model name is set, so the
        // previous name stays.
        if (string.IsNullOrEmpty(curJobAppr))
        {
            return;
        }
        string[] equips = curJobAppr.Split(",");

        //头盔
        //胸甲
        //武器
        //护手
        //裤子
        //靴子
        //特效
        for (int i = 0, count = equips.Length; i < count; i++)
        {
            FashionMeta equip = Singleton<DaoManager>.Instance.Query(DBName.FashionDB, int.Parse(equips[i])) as FashionMeta;
            switch (equip.EquipPos)
            {
                case EnumApprType.Helm:
                    heroData.SetIntValue(PropCode.Attr_FashionHelmID, equip.ItemIdx);
                    break;
                case EnumApprType.Chest:
                    heroData.SetIntValue(PropCode.Attr_FashionChestID, equip.ItemIdx);
                    break;
                case EnumApprType.Weapon:
                    heroData.SetIntValue(PropCode.Attr_FashionWeaponID, equip.ItemIdx);
                    break;
                case EnumApprType.Hand:
                    heroData.SetIntValue(PropCode.Attr_FashionHandID, equip.ItemIdx);
                    break;
                case EnumApprType.Pants:
                    heroData.SetIntValue(PropCode.Attr_FashionPantsID, equip.ItemIdx);
                    break;
                case EnumApprType.Boots:
                    heroData.SetIntValue(PropCode.Attr_FashionBootsID, equip.ItemIdx);
                    break;
                case EnumApprType.Effect:
                    heroData.SetIntValue(PropCode.Attr_FashionEffectID, equip.ItemIdx);
                    break;
                default:
                    break;
            }
        }
        // GoldEquipName uses ',' between entries and ':' inside them, unlike JobTryAppr; the first
        // entry matching the job sets the model name.
        string[] equipName = meta.GoldEquipName.Split(",");
        for (int i = 0; i < equipName.Length; i++)
        {
            string[] info = equipName[i].Split(":");
            if (int.Parse(info[0]) == job)
            {
                _txtModelName.text = info[1];
                break;
            }
        }
    }

    /// <summary>
    /// Runs the same refresh as OnShow but keeps the per-show flags as they are.
    /// </summary>
    public override void OnDayReset()
    {
        Singleton<SeasonModule>.Instance.SendReqSeasonInfo();
        InitStageList();
    }

    /// <summary>
    /// OnSeasonInfo handler; it re-runs the selection for the viewed stage so it reflects the fresh
    /// season data.
    /// </summary>
    void UpdateStage(object obj = null)
    {
        OnSelectStage(_curSelectedIndex);
    }

    #region 模型拖动
    /// <summary>
    /// Touch handlers are added here and removed in OnDisable; the two must stay paired so repeated
    /// enabling does not stack duplicate handlers.
    /// </summary>
    public override void OnEnable()
    {
        _modelTouch.onTouchBegin.Add(OnTouchModelBegin);
        _modelTouch.onTouchMove.Add(OnTouchModelMove);
        _modelTouch.onTouchEnd.Add(OnTouchModelEnd);
    }
    public override void OnDisable()
    {
        _modelTouch.onTouchBegin.Remove(OnTouchModelBegin);
        _modelTouch.onTouchMove.Remove(OnTouchModelMove);
        _modelTouch.onTouchEnd.Remove(OnTouchModelEnd);
    }

    /// <summary>
    /// Each touch phase on the drag area is forwarded unchanged to the model component.
    /// </summary>
    void OnTouchModelBegin(EventContext eventContext)
    {
        _commonModelCom.OnTouchBeginCall(eventContext);
    }
    void OnTouchModelMove(EventContext eventContext)
    {
        _commonModelCom.OnTouchMoveCall(eventContext);
    }
    void OnTouchModelEnd(EventContext eventContext)
    {
        _commonModelCom.OnTouchEndCall(eventContext);
    }
    #endregion

    /// <summary>
    /// Paired with OnRemoveUIListener. UpdateRank receives rank replies and UpdateStage receives
    /// season info replies.
    /// </summary>
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.RankOnrankAck, UpdateRank);
        AddListener(UIEventType.OnSeasonInfo, UpdateStage);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.RankOnrankAck, UpdateRank);
        RemoveListener(UIEventType.OnSeasonInfo, UpdateStage);
    }
}
