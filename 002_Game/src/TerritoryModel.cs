/*
 * Client-side model for territories that caches server data and answers UI queries by combining it
 * with season data from SeasonModel, guild base-data properties from GuildModel, table rows from
 * DaoManager and the server clock from TimeManager. It holds three caches: territory info keyed by
 * territory id, per-territory strategy entries parsed from JSON messages, and the live war-scene
 * state (doors, crystals, NPCs, scores and settlement). Network code pushes data in through the
 * Update and Set methods, and the Get and Is methods derive open times, the current mode, the
 * guild's war identity and display strings. SetTerriWarInfo creates the war object that the
 * monster, NPC, score and settlement setters write into, so it has to run before them. Many
 * setters broadcast UI events or refresh the red point so that open panels redraw after each
 * change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using NetCmd;

/// <summary>
/// All state lives in instance fields of this singleton and is not persisted; Clear returns the
/// caches to their empty state.
/// </summary>
public class TerritoryModel : Singleton<TerritoryModel>
{
    //最多允许2个封地
    public const int fsCount = 2;
    /// <summary>
    /// Read and written only through GetCurWorldMapMode and SetCurWorldMapMode; Clear resets it to
    /// Normal.
    /// </summary>
    private EnumWorldMapMode _worldMapMode;
    //封地总数
    private int _terriCount;
    //功能是否开启
    private bool _isTerrOpen;
    //红点提示
    private bool _hasRemind;

    /// <summary>
    /// Server info keyed by territory id. UpdateTerriInfo inserts or replaces entries, so Count is
    /// the number of distinct territories received, and HasRed compares it with the season total.
    /// </summary>
    private Dictionary<int, TerritoryInfo> _territoryInfoList = new Dictionary<int, TerritoryInfo>();

    // 世界地图上存储封地排行榜上排行
    public int WorldMapShowPage { get; set; }
    #region
    /// <summary>
    /// Monster entries of the current war scene; SetTerriMonsters replaces the whole list.
    /// </summary>
    private List<TerritoryWarMonster> _terriMonsters = new List<TerritoryWarMonster>();
    /// <summary>
    /// NPC entries of the current war scene; SetTerriNpcs replaces the list and SetTerriNpc edits
    /// one entry, matched by NpcId.
    /// </summary>
    private List<TerritoryWarNpc> _terriNpcs = new List<TerritoryWarNpc>();
    //封地战主界面 协议数据
    private TerriWarInfo _terriWarInfo;
    /// <summary>
    /// Null until the first SetTerriWarInfo; IsAttacker, the score setter and the monster and NPC
    /// setters dereference it.
    /// </summary>
    public TerriWarInfo TerriWarInfo { get { return _terriWarInfo; } }
    //界面数据是否初始化完毕
    public bool AfterTerriWarInfoInit { get; set; }
    //协助君主防御 给国家带来的积分恢复buff 协议结束时间
    public int ApplyHelpDefensCDEnd { get; set; }

    public const float minBidRatio = 1.1f;
    #endregion
    /// <summary>
    /// Nothing is released here; the cached data is dropped by Clear instead.
    /// </summary>
    public override void Dispose()
    {
        
    }

    /// <summary>
    /// Registers HasRed as the predicate for the territory red point and listens for function-open
    /// changes, so the point is re-evaluated when the Season function opens.
    /// </summary>
    public override void Init()
    {
        Singleton<RedManager>.Instance.AddRedPointFun((int)RedPoint.FengDi_WangChengView, HasRed,
            EnumFunctionId.None);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnFunOpenChange, OnFunOpenChange);
    }

    private void OnFunOpenChange(object obj)
    {
        // The payload is the function id boxed as an object. Only a Season change matters, because
        // HasRed depends on CheckFunOpen(Season).
        if (obj != null && (EnumFunctionId) obj == EnumFunctionId.Season)
        {
            Singleton<RedManager>.Instance.UpdateRedType((int) RedPoint.FengDi_WangChengView);
        }
    }

    /// <summary>
    /// Red-point predicate. It is true only when reminders are not muted, a season is running,
    /// Season is open for the character, the territory entry is open, the guild has no prepared war
    /// territory and fewer territory infos are known than the season defines.
    /// </summary>
    public bool HasRed()
    {
        // 已设置不再提醒
        if (_hasRemind)
        {
            return false;
        }

        // 1. 赛季开始才能开启
        if (Singleton<SeasonModel>.Instance.GetCurSeason() <= 0)
        {
            return false;
        }

        // 4. 角色等级满足要求
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Season, false))
        {
            return false;
        }
        
        // 功能入口开启
        int openTime;
        if (!GetIsFunTerriOpen(out openTime))
        {
            return false;
        }

        // GetPrepareTerriId returns 0 while no war territory is prepared.
        bool isPreOk = GetPrepareTerriId() == 0;
        // Example: the season table has 4 territories and 3 infos have arrived, so 3 < 4 keeps the
        // red point eligible; once a 4th info arrives it turns off.
        bool isGotOwner = _territoryInfoList.Count < GetTerriCount();
        return isPreOk && isGotOwner;
    }

    /// <summary>
    /// Resets the caches, the war data, the settlement, the energy-monster count and the strategy
    /// entries; the constants are untouched.
    /// </summary>
    public void Clear()
    {
        _territoryInfoList.Clear();
        _worldMapMode = EnumWorldMapMode.Normal;
        // Zeroing this forces GetTerriCount to re-query the table for whichever season is current
        // at that time.
        _terriCount = 0;
        _isTerrOpen = false;
        _hasRemind = false;
        _terriNpcs.Clear();
        _terriMonsters.Clear();
        _terriWarInfo = null;
        WorldMapShowPage = 0;
        AfterTerriWarInfoInit = false;
        _settlementInfo = null;
        _energyMonsterNum = 0;
        _dicStrategyInfo.Clear();
    }

    /// <summary>
    /// 封地总数
    /// </summary>
    public int GetTerriCount()
    {
        // The cached value is reused. A season with zero rows leaves the cache at 0, so the table
        // is queried on every call.
        if (_terriCount != 0)
        {
            return _terriCount;
        }

        int curSeason = Singleton<SeasonModel>.Instance.GetCurSeason();
        List<TerritoryMeta> metaList = ((TerritoryDao) Singleton<DaoManager>.Instance.GetDao(DBName.TerritoryDB))
            .QueryAllBySeason(curSeason);
        _terriCount = metaList.Count;
        return _terriCount;
    }

    /// <summary>
    /// 根据封地id获取封地信息
    /// </summary>
    public TerritoryInfo GetTerriInfoByTerriId(int id)
    {
        // Returns null when no info for the id has been received, because TryGetValue leaves the
        // out variable null.
        TerritoryInfo info;
        _territoryInfoList.TryGetValue(id, out info);
        return info;
    }

    /// <summary>
    /// 该封地是否有归属者
    /// </summary>   
    public bool IsTerriHasOwner(int id)
    {
        TerritoryInfo info = GetTerriInfoByTerriId(id);
        // A received info with OwnerId 0 counts as unowned, the same as a missing one.
        return info != null && info.OwnerId != 0;
    }

    /// <summary>
    /// 更新封地信息
    /// </summary>    
    public void UpdateTerriInfo(TerritoryInfo info)
    {
        // Inserts or replaces by id, so repeated updates for one territory never create
        // duplicates.
        _territoryInfoList[info.Id] = info;
    }

    /// <summary>
    /// 封地战当前状态
    /// </summary>
    public EnumTdState GetTdState()
    {
        // The war state and the prepare and challenge values below are not stored here. Each call
        // reads a numeric guild base-data property by key, so the results follow GuildModel's
        // data.
        return (EnumTdState) Singleton<GuildModel>.Instance.GetBaseDataNumProperty("tdstate");
    }

    /// <summary>
    /// 预备封地战场封地id
    /// </summary>  
    public int GetPrepareTerriId()
    {
        // Returns 0 when no territory is prepared; HasRed and GetCurTDMeta rely on that.
        return Singleton<GuildModel>.Instance.GetBaseDataNumProperty("territoryid");
    }

    /// <summary>
    /// 封地战准备期开始时间
    /// </summary>  
    public int GetTdPrepareStartTime()
    {
        // Used as the start time of the countdown event built in AddTerriKaiHuangToLimitEvent.
        return Singleton<GuildModel>.Instance.GetBaseDataNumProperty("tdpreparetime");
    }

    /// <summary>
    /// 封地战准备期结束时间
    /// </summary>  
    public int GetTdPrepareEndTime()
    {
        // Compared with ServerTimeSecInt in IsInPrepare and GetTdPrepareRemainTime, and used as
        // the close time of limit event 800.
        return Singleton<GuildModel>.Instance.GetBaseDataNumProperty("tdprepareendtime");
    }

    /// <summary>
    /// 封地战挑战期挑战次数
    /// </summary> 
    public int GetTdChallengeTimes()
    {
        return Singleton<GuildModel>.Instance.GetBaseDataNumProperty("tdchallengetimes");
    }

    /// <summary>
    /// 封地战挑战期开始时间
    /// </summary> 
    public int GetTdChallengeStartTime()
    {
        // Added to the duplicate's Times to give the close time of limit event 700.
        return Singleton<GuildModel>.Instance.GetBaseDataNumProperty("tdchallengetime");
    }

    /// <summary>
    /// Decides whether the territory entry is open and outputs the moment it opens. It requires a
    /// current season whose begin time is positive and already passed, then reads the first
    /// territory row of that season; openTime stays 0 on every early exit.
    /// </summary>
    public bool GetIsFunTerriOpen(out int openTime)
    {
        openTime = 0;
        // 功能入口开启
        if (_isTerrOpen)
        {
            return true;
        }

        // 赛季开启
        int curSeason = Singleton<SeasonModel>.Instance.GetCurSeason();
        if (curSeason <= 0)
        {
            return false;
        }

        // 赛季已经开始
        uint seaonBeginTime = Singleton<SeasonModel>.Instance.GetSeaonBeginTime();
        // The uint begin time is cast to int so it can be compared with the int server clock and
        // combined in signed sums.
        int zeroSeasonBeginTime = (int) seaonBeginTime;
        // A begin time of 0 means none is known; a begin time still in the future means the season
        // has not started.
        if (zeroSeasonBeginTime <= 0 || zeroSeasonBeginTime > Singleton<TimeManager>.Instance.ServerTimeSecInt)
        {
            return false;
        }

        List<TerritoryMeta> metaList = ((TerritoryDao) Singleton<DaoManager>.Instance.GetDao(DBName.TerritoryDB))
            .QueryAllBySeason(curSeason);

        // Only the first row's OpenTime decides the result for the whole season.
        if (metaList.Count > 0)
        {
            string[] timeArr = metaList[0].OpenTime.Split(",", StringSplitOptions.None);
            // 开启时间(开服天数) -> 实际时间
            int second = Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(timeArr[1]) - 18000;
            // The day part counts from 1, so day 1 is the begin day itself. Example: day 3 and a
            // time converting to 36000 give second = 18000, so openTime = begin + 2*86400 + 18000
            // = begin + 190800.
            openTime = zeroSeasonBeginTime + ((int.Parse(timeArr[0]) - 1) * 86400 + second);
            return Singleton<TimeManager>.Instance.ServerTimeSecInt >= openTime;
        }

        // With no territory rows for the season the entry stays closed.
        return false;
    }

    /// <summary>
    /// 检测有无权限掠夺和防守策略的权限
    /// </summary>  
    public bool IsHaveAuthority()
    {
        return Singleton<GuildModel>.Instance.IsSelfHaveAuthorityByIndex((int) AuthorityOption.Territory);
    }

    /// <summary>
    /// Takes the state from before a change and compares it with the current guild state. It
    /// maintains the countdown events and prompts once when the challenge phase starts.
    /// </summary>
    public void CheckTerriLimitEvent(EnumTdState lastState)
    {
        EnumTdState curState = GetTdState();

        // 如果没有这两个事件就删除是没有影响的
        if (lastState != curState && curState == EnumTdState.Null)
        {
            Singleton<LimitEventModel>.Instance.RemoveEvent(800);
            Singleton<LimitEventModel>.Instance.RemoveEvent(700);
            return;
        }

        // Any non-Null state rebuilds the event, which also removes the event of the other id.
        if (curState != EnumTdState.Null)
        {
            AddTerriKaiHuangToLimitEvent();
        }

        // 挑战期开始后，如果没有在副本内，弹窗
        if (curState == EnumTdState.Challenge && !IsInTerriWar() &&
            !Singleton<DungeonModel>.Instance.CheckInDungeon() && lastState != curState)
        {
            // The lastState != curState test limits the prompt to the moment the state becomes
            // Challenge. The territory id is read now and captured by the callback, which asks the
            // server to jump to that territory's map.
            int preTerriId = GetPrepareTerriId();
            Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("TerriTory_14"), () =>
            {
                TerritoryModule.Instance.SendTerritoryDupOpt((uint) preTerriId,
                    (int) DuplicateOptType.DupOpt_NewMapJump);
            }, null, UIParamTipCheck.CtType.CANCEL_NO_CHECK, "", "", 0, UIParamTipCheck.KeepType.Cancel,
                "GoToTerritoryDungeon");
        }
    }

    /// <summary>
    /// Builds the countdown event for the current war phase: id 700 during challenge or battle, id
    /// 800 otherwise. The event of the other id is removed first, so this method leaves at most one
    /// of the two listed.
    /// </summary>
    public void AddTerriKaiHuangToLimitEvent()
    {
        LimitEventData data = new LimitEventData();
        data.startTime = GetTdPrepareStartTime();
        EnumTdState state = GetTdState();
        if (state == EnumTdState.Challenge || state == EnumTdState.Battle)
        {
            // Without a prepared territory or a season, GetCurTDMeta is null and the method
            // returns before removing anything, so an existing 700 or 800 event stays as it is.
            var meta = GetCurTDMeta();
            if (meta == null)
            {
                return;
            }

            data.id = 700;
            // The duplicate row's Times is added to the challenge start. Example: challenge start
            // 1000 and Times 1800 give a close time of 2800.
            var d = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, meta.DuplicateId) as DuplicateMeta;
            data.closeTime = GetTdChallengeStartTime() + d.Times;
            Singleton<LimitEventModel>.Instance.RemoveEvent(800);
        }
        else
        {
            data.id = 800;
            data.closeTime = GetTdPrepareEndTime();
            Singleton<LimitEventModel>.Instance.RemoveEvent(700);
        }

        // The notice row for the chosen id supplies the meta and the sort value; state is always
        // During and jumpId is always -2.
        var noticeMeta = Singleton<DaoManager>.Instance.Query(DBName.TimeLimitNoticeDB, data.id) as TimeLimitNoticeMeta;
        data.meta = noticeMeta;
        data.state = EnumEventState.During;
        data.jumpId = -2;
        data.sort = noticeMeta.SecondSort;
        Singleton<LimitEventModel>.Instance.AddEvent(data);
    }

    /// <summary>
    /// 获取当前封地王城的meta
    /// </summary>
    /// <returns></returns>
    public TerritoryMeta GetCurTDMeta()
    {
        // Returns null when no territory is prepared or no season runs; otherwise the row is
        // looked up by the key TerritoryDao.ConvertKey builds from season and territory id.
        var id = GetPrepareTerriId();
        if (id <= 0)
        {
            return null;
        }

        var season = Singleton<SeasonModel>.Instance.GetCurSeason();
        if (season <= 0)
        {
            return null;
        }

        var key = TerritoryDao.ConvertKey(season, id);
        return Singleton<DaoManager>.Instance.Query(DBName.TerritoryDB, key) as TerritoryMeta;
    }


    /// <summary>
    /// True while the prepare end is still ahead of the server clock; an end time of 0 gives false.
    /// </summary>
    public bool IsInPrepare()
    {
        return GetTdPrepareEndTime() > Singleton<TimeManager>.Instance.ServerTimeSecInt;
    }

    /// <summary>
    /// 更新封地战状态
    /// </summary>
    public void OnTdOpt()
    {
        // Handles a war-state update. It refreshes the countdown event, then in challenge or
        // battle prompts a jump to the prepared territory unless the player is already in the war
        // map or in any dungeon. Unlike CheckTerriLimitEvent, it prompts on every call made in
        // those states.
        AddTerriKaiHuangToLimitEvent();
        EnumTdState state = GetTdState();
        if (state == EnumTdState.Challenge || state == EnumTdState.Battle)
        {
            // 已在封地战或副本中则不弹窗
            if (IsInTerriWar() || Singleton<DungeonModel>.Instance.CheckInDungeon())
            {
                return;
            }

            int preTerriId = GetPrepareTerriId();
            Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("TerriTory_14"), () =>
            {
                TerritoryModule.Instance.SendTerritoryDupOpt((uint) preTerriId,
                    (int) DuplicateOptType.DupOpt_NewMapJump);
            }, null, UIParamTipCheck.CtType.CANCEL_NO_CHECK, "", "", 0, UIParamTipCheck.KeepType.Cancel,
                "GoToTerritoryDungeon");
        }

        // 如果在封地战中，则需要刷新主界面
        if (state == EnumTdState.Battle)
        {
            // Reached only when the early return above did not fire, so in Battle this broadcast
            // follows the prompt.
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.Dungeon_UpdateInfo);
        }
    }

    /// <summary>
    /// 封地战预备期剩余时间
    /// </summary>
    public int GetTdPrepareRemainTime()
    {
        // Seconds left before the prepare end on the server clock, clamped to 0 once it has
        // passed.
        int time = GetTdPrepareEndTime() - Singleton<TimeManager>.Instance.ServerTimeSecInt;
        if (time <= 0)
        {
            return 0;
        }

        return time;
    }

    /// <summary>
    /// 是否处于封地开荒
    /// </summary>
    public bool IsInTerriToryKaiHuang()
    {
        // True only when a current dungeon exists and its type is TerritoryKaiHuang.
        var d = Singleton<DungeonModel>.Instance.curDungeonMeta;
        if (d == null)
        {
            return false;
        }

        return d.Type == EnumDungeonType.TerritoryKaiHuang;
    }

    public EnumWorldMapMode GetCurWorldMapMode()
    {
        return _worldMapMode;
    }

    public void SetCurWorldMapMode(EnumWorldMapMode mode)
    {
        _worldMapMode = mode;
    }

    /// <summary>
    /// 根据地图得到封地的Meta
    /// </summary>   
    public TerritoryMeta GetTerriMetaByMapcode(int mapCode)
    {
        // Scans the current season's rows and returns the first whose MapCode parses to the given
        // code; returns null when there is no season, no rows or no match.
        int curSeason = Singleton<SeasonModel>.Instance.GetCurSeason();
        if (curSeason <= 0)
        {
            return null;
        }

        List<TerritoryMeta> metaList = ((TerritoryDao) Singleton<DaoManager>.Instance.GetDao(DBName.TerritoryDB))
            .QueryAllBySeason(curSeason);
        if (metaList.Count <= 0)
        {
            return null;
        }

        for (int i = 0; i < metaList.Count; i++)
        {
            // MapCode is a string that is parsed on every comparison; int.Parse throws on
            // non-numeric text.
            if (int.Parse(metaList[i].MapCode) == mapCode)
            {
                return metaList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 封地是否开启
    /// </summary>   
    public bool GetIsTerriOpen(TerritoryMeta meta, out int begainTime)
    {
        // Applies the same open-time formula as GetIsFunTerriOpen to the given row, but without
        // the season-started checks. begainTime receives the computed moment even when the result
        // is false.
        begainTime = 0;
        if (meta == null)
        {
            return false;
        }

        string[] timeArr = meta.OpenTime.Split(",", StringSplitOptions.None);
        int second = Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(timeArr[1]) - 18000;
        int openTime = (int) Singleton<SeasonModel>.Instance.GetSeaonBeginTime() +
                       ((int.Parse(timeArr[0]) - 1) * 86400 + second);
        begainTime = openTime;
        return Singleton<TimeManager>.Instance.ServerTimeSecInt >= openTime;
    }

    /// <summary>
    /// 获取征收奖励ItemInfo,作废
    /// </summary>   
    public List<ItemInfo> GetLevyRewards(int terrId)
    {
        return null;
    }

    public List<MyTerriInfo> GetMyAllTerriInfo()
    {
        // Builds a fresh list of territories whose owner equals the local guild id, carrying each
        // IncomeTime as lastLevyTime; the list is empty when nothing is cached.
        List<MyTerriInfo> terriList = new List<MyTerriInfo>();
        if (_territoryInfoList.Count == 0)
        {
            return terriList;
        }

        uint myGuildId = Singleton<GuildModel>.Instance.GetGuildId();
        foreach (TerritoryInfo info in _territoryInfoList.Values)
        {
            if (info.OwnerId == myGuildId)
            {
                MyTerriInfo mt = new MyTerriInfo();
                mt.terrId = info.Id;
                mt.lastLevyTime = info.IncomeTime;
                terriList.Add(mt);
            }
        }

        return terriList;
    }

    /// <summary>
    /// Whole hours since the last levy of a territory owned by the local guild, rounded down; 0
    /// when the guild does not own it. Example: 7500 s elapsed gives 2.
    /// </summary>
    public int GetTotalTime(int terrId)
    {
        int time = 0;
        List<MyTerriInfo> terriList = GetMyAllTerriInfo();
        for (int i = 0; i < terriList.Count; i++)
        {
            if (terriList[i].terrId == terrId)
            {
                time =
                    (int) Math.Floor((Singleton<TimeManager>.Instance.ServerTimeSecInt - terriList[i].lastLevyTime) /
                                     3600d);

                break;
            }
        }

        return time;
    }

    /// <summary>
    /// Splits the same elapsed time into whole hours and remaining minutes. Example: 7500 s gives 2
    /// h with 300 s left, which is 5 min; an exact multiple of an hour leaves min at 0 through the
    /// early break.
    /// </summary>
    public (int h, int m) GetTotalHourAndMin(int terrId)
    {
        int hour = 0;
        int min = 0;
        List<MyTerriInfo> terriList = GetMyAllTerriInfo();
        for (int i = 0; i < terriList.Count; i++)
        {
            if (terriList[i].terrId == terrId)
            {
                double total = Singleton<TimeManager>.Instance.ServerTimeSecInt - terriList[i].lastLevyTime;
                hour = (int) Math.Floor(total / 3600d);
                total = total - 3600 * hour;
                if (total <= 0)
                {
                    break;
                }

                min = (int) Math.Floor(total / 60);
                break;
            }
        }

        return (hour, min);
    }

    /// <summary>
    /// 设置提醒状态
    /// </summary>
    public void SetRemindState(bool value)
    {
        // Only HasRed reads this flag; it is not persisted, and Clear resets it.
        _hasRemind = value;
    }

    /// <summary>
    /// True when today's weekday number appears in the activity row's DeclareWarWeekday, or when
    /// the season's unlock day for the war is today. Example: today is 3 and DeclareWarWeekday
    /// contains "3", so the result is true.
    /// </summary>
    private bool CheckIsInTerriWarDay()
    {
        var meta = GetCurSeasonTerriActMeta();
        var today = Singleton<TimeManager>.Instance.GetCurWeekDay();

        // 宣战日
        bool isDay = meta.DeclareWarWeekday.Contains(today.ToString());
        // 或者 开服的活动日（以服务器时间为准）
        bool isOpen = IsTerriWarOpenOnToday();
        return isDay || isOpen;
    }

    /// <summary>
    /// 突袭开始
    /// </summary>       
    private bool CheckIsRaidLock()
    {
        // Raid-start check against strategy row 1. Today must be one of its open weekdays, and
        // GetTodayTimeSecond must have reached the second entry of OpenHour after conversion.
        // Example: if that entry converts to 72000, the result is false before 72000 and true from
        // then on.
        TerritoryStrategyMeta meta =
            Singleton<DaoManager>.Instance.Query(DBName.TerritoryStrategyDB, 1) as TerritoryStrategyMeta;
        int week = Singleton<TimeManager>.Instance.GetCurWeekDay();
        if (!meta.OpenWeekday.Contains(week.ToString()))
        {
            return false;
        }

        int openTime = Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(meta.OpenHour.Split(',')[1]);
        if (Singleton<TimeManager>.Instance.GetTodayTimeSecond() < openTime)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 获取当前封地战模式状态
    /// </summary>   
    public EnumTerriModeState GetTerriModeState(int terriId = 0)
    {
        // Resolves the mode through checks in a fixed priority order; each check returns, so
        // moving one changes the result. terriId 0 asks for the general mode, and a positive id
        // asks about one territory.
        int openTime;
        if (!GetIsFunTerriOpen(out openTime))
        {
            return EnumTerriModeState.NotOpen;
        }

        // If the entry is open but the TerritoryWar function is not yet open for the player, the
        // mode is KaiHuang.
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.TerritoryWar, false))
        {
            return EnumTerriModeState.KaiHuang;
        }

        var meta = GetCurSeasonTerriActMeta();
        // 今日是宣战日，或者开服活动日
        bool isInDay = CheckIsInTerriWarDay();


        //是否在突袭
        bool hasRaider = HasRaider(terriId);

        // TerritoryWarHour, DeclareWarHour and DeclareWarLockHour are each split into a start and
        // an end for JudgeInTime2. HasRaider is always false on a war day, so on those days only
        // the windows decide; on any other day, passing step 3 needs a raider.
        string[] warTime = meta.TerritoryWarHour.Split(",");
        bool isInTerriWarTerm = Singleton<TimeManager>.Instance.JudgeInTime2(warTime[0], warTime[1]);

        // 3.宣战日时段外 &&（无入侵者）
        if (!isInDay && !hasRaider)
        {
            return EnumTerriModeState.KaiHuang;
        }

        //4.有入侵者 && 宣战时段外
        if (hasRaider && terriId == 0 && !isInTerriWarTerm)
        {
            // Only the general query (terriId 0) gets RaidLock. A specific territory falls through
            // to its own lock flag and the windows.
            return EnumTerriModeState.RaidLock;
        }

        TerritoryInfo info = GetTerriInfoByTerriId(terriId);

        // 该封地处于宣战锁定
        if (info != null && info.LockDeclare == 1)
        {
            // A lock flag of 1 on the territory's server info overrides all the time windows
            // below.
            return EnumTerriModeState.DeclareLock;
        }


        // 1.宣战时段内 && 无入侵者
        string[] declareTime = meta.DeclareWarHour.Split(",");
        // Example: on a war day inside the declare window, with no lock flag, the result is
        // Declare.
        if (Singleton<TimeManager>.Instance.JudgeInTime2(declareTime[0], declareTime[1]) && !hasRaider)
        {
            return EnumTerriModeState.Declare;
        }

        // 2.宣战锁定时段 || 有入侵者 && 封地战时段外
        string[] lockTime = meta.DeclareWarLockHour.Split(",");
        if (Singleton<TimeManager>.Instance.JudgeInTime2(lockTime[0], lockTime[1]) ||
            (hasRaider && !isInTerriWarTerm))
        {
            // Also catches a specific territory with a raider at any moment outside the war
            // window, including the declare window.
            return EnumTerriModeState.DeclareLock;
        }



        if (isInTerriWarTerm)
        {
            // Reached inside the war window once the declare and lock windows have been ruled out.
            return EnumTerriModeState.Battle;
        }


        // A war-day moment outside all three windows falls back to KaiHuang.
        return EnumTerriModeState.KaiHuang;
    }

    /// <summary>
    /// True when some territories are attacked, today is not a war day and the raid window has
    /// opened. With terriId &gt; 0, that territory must also be among the attacked ones.
    /// </summary>
    private bool HasRaider(int terriId = 0)
    {
        List<TerritoryInfo> declareList = GetAllDeclareTerries();
        //5.无入侵者
        if (declareList.Count == 0)
        {
            return false;
        }

        //宣战日内不算突袭
        if (CheckIsInTerriWarDay())
        {
            return false;
        }

        //8.没有突袭开始
        if (!CheckIsRaidLock())
        {
            return false;
        }

        if (terriId > 0)
        {
            bool found = false;
            for (int i = 0; i < declareList.Count; i++)
            {
                if (declareList[i].Id == terriId)
                {
                    found = true;
                    break;
                }
            }

            return found;
        }

        return true;
    }

    public bool IsTerriWarOpenOnToday()
    {
        var id =
            SeasonFunctionUnlockDao.ConvertId(Singleton<SeasonModel>.Instance.GetCurSeason(), (int) UnlockId.TerriWar);
        var d = Singleton<DaoManager>.Instance.Query(DBName.SeasonFunctionUnlockDB, id, false) as SeasonFunctionUnlockMeta;
        if (d == null)
        {
            return false;
        }

        return Singleton<SeasonModel>.Instance.GetCurSeasonDay() == d.SeasonDay;
    }

    /// <summary>
    /// 获取被宣战的封地
    /// </summary>   
    public List<TerritoryInfo> GetAllDeclareTerries()
    {
        // Returns territories with a positive AttackerId, but only on a war day or after the raid
        // start. At other times, or with nothing cached, the list is empty, so recorded attackers
        // stay hidden.
        List<TerritoryInfo> list = new List<TerritoryInfo>();

        if (_territoryInfoList.Count == 0)
        {
            return list;
        }

        // This hasRaider holds the war-day result, not the result of HasRaider.
        bool hasRaider = CheckIsInTerriWarDay();
        bool hasOpen = CheckIsRaidLock();

        // 06.宣战日外 && 没有突袭开始
        if (!hasRaider && !hasOpen)
        {
            return list;
        }

        foreach (TerritoryInfo info in _territoryInfoList.Values)
        {
            if (info.AttackerId > 0)
            {
                list.Add(info);
            }
        }

        return list;
    }

    public List<TerritoryInfo> GetMyAllWarTerries()
    {
        // Collects the attacked territories in which the local guild fights, either as attacker or
        // on the defending side.
        List<TerritoryInfo> list = new List<TerritoryInfo>();
        if (_territoryInfoList.Count == 0)
        {
            return list;
        }

        uint guildId = Singleton<GuildModel>.Instance.GetGuildId();
        foreach (TerritoryInfo info in _territoryInfoList.Values)
        {
            if (info.AttackerId <= 0)
            {
                continue;
            }

            // 自己是进攻方
            if (guildId == info.AttackerId)
            {
                list.Add(info);
                continue;
            }


            // Strategy 5 is assist-defence. Because && binds tighter than ||, the owner is listed
            // only while no active assist entry exists; when one exists, the assisting guild is
            // listed instead of the owner.
            TerriStrategyInfo stgInfo = GetTerriStrategyInfo(info.Id, 5);
            // 无协助防守时自己是防守方 || 自己是协助防守方
            if (stgInfo == null && guildId == info.OwnerId || (stgInfo != null && stgInfo.guildId == guildId))
            {
                list.Add(info);
                continue;
            }
        }

        return list;
    }

    /// <summary>
    /// 获取封地状态的剩余实间
    /// </summary>   
    public int GetTerriStateRemainTime(EnumTerriModeState state)
    {
        // Seconds until the end of the window that matches the state, taken from the activity row.
        // States without a window, or an empty window string, give 0.
        int remainTime = 0;
        var meta = GetCurSeasonTerriActMeta();

        string timeStr = "";
        switch (state)
        {
            case EnumTerriModeState.Declare:
                timeStr = meta.DeclareWarHour;
                break;
            case EnumTerriModeState.DeclareLock:
                timeStr = meta.DeclareWarLockHour;
                break;
            case EnumTerriModeState.Battle:
                timeStr = meta.TerritoryWarHour;
                break;

            default:
                break;
        }

        if (string.IsNullOrEmpty(timeStr))
        {
            return remainTime;
        }

        // The end is the part after the comma and is handed to GetRemainSec.
        string endTime = timeStr.Split(",")[1];
        remainTime = Singleton<TimeManager>.Instance.GetRemainSec(endTime);

        return remainTime;
    }

    public int GetTerriStateStartTime(EnumTerriModeState state)
    {
        // Selects the window in the same way as GetTerriStateRemainTime, but returns the start
        // part converted by ConvertStringTimeToSecond instead of a remaining time.
        int beginTime = 0;
        var meta = GetCurSeasonTerriActMeta();

        string timeStr = "";
        switch (state)
        {
            case EnumTerriModeState.Declare:
                timeStr = meta.DeclareWarHour;
                break;
            case EnumTerriModeState.DeclareLock:
                timeStr = meta.DeclareWarLockHour;
                break;
            case EnumTerriModeState.Battle:
                timeStr = meta.TerritoryWarHour;
                break;

            default:
                break;
        }

        if (string.IsNullOrEmpty(timeStr))
        {
            return beginTime;
        }

        string stime = timeStr.Split(",")[0];
        return Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(stime);
    }

    /// <summary>
    /// Applies a war-scene update. The first update, or one for another territory, replaces
    /// TerriWarInfo with a new object built from the season's territory row, which drops the old
    /// scores and HP. That path also sets AfterTerriWarInfoInit and broadcasts OnInitTerriWarInfo.
    /// Every update then copies the counts and times.
    /// </summary>
    public void SetTerriWarInfo(TerritoryWarInfo warInfo)
    {
        if (_terriWarInfo == null || _terriWarInfo.terriId != warInfo.TerritoryId)
        {
            //如果还没有协议数据 重新初始化封地id信息			
            TerriWarInfo t = new TerriWarInfo();
            t.terriId = warInfo.TerritoryId;
            long key = TerritoryDao.ConvertKey(Singleton<SeasonModel>.Instance.GetCurSeason(), (int) warInfo.TerritoryId);
            TerritoryMeta meta = Singleton<DaoManager>.Instance.Query(DBName.TerritoryDB, key) as TerritoryMeta;
            t.terriMeta = meta;
            // LeftDoor, RightDoor and Crystal are read without a null check, so the row has to
            // define them. ShadowCrystal is optional and gets id 0 when absent.
            t.leftDoorId = meta.GetMonsterByType(EnumTerriMonsterType.LeftDoor).monsterId;
            t.rightDoorId = meta.GetMonsterByType(EnumTerriMonsterType.RightDoor).monsterId;
            t.crystalId = meta.GetMonsterByType(EnumTerriMonsterType.Crystal).monsterId;
            var shadow = meta.GetMonsterByType(EnumTerriMonsterType.ShadowCrystal);
            t.shadowCrystalId = shadow != null ? shadow.monsterId : 0;
            // Assigned before the broadcast so that listeners already see the new object.
            _terriWarInfo = t;
            AfterTerriWarInfoInit = true;
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnInitTerriWarInfo);
        }

        _terriWarInfo.defPlayerNum = warInfo.DefPlayerNum;
        _terriWarInfo.atkPalyerNUm = warInfo.AtkPlayerNum;
        _terriWarInfo.remainTime = warInfo.RemainTime;
        _terriWarInfo.crystalRefTime = warInfo.NextRefRandNpcTime;
        // Once the settlement has marked the war over, endTime keeps the value set there instead
        // of following RemainTime. Example: RemainTime 300 at server time 1000 gives endTime 1300.
        _terriWarInfo.startTime = warInfo.StartTime;
        //战斗结束时间以服务器为标准
        if (!_terriWarInfo.isOver)
            _terriWarInfo.endTime = Singleton<TimeManager>.Instance.ServerTimeSecInt + (int) warInfo.RemainTime;
    }

    /// <summary>
    /// Stores the player's war score; requires TerriWarInfo. When isChange is set and the score
    /// rose, the gain is shown as a system chat message and a tip line. Example: old 120 and new
    /// 150 show 30; a drop or an unchanged score shows nothing.
    /// </summary>
    public void SetPVPScore(long score, bool isChange)
    {
        if (isChange)
        {
            var add = score - _terriWarInfo.myScore;
            if (add > 0)
            {
                string txt = LanguageManager.GetFormat("TerriTory_83", add);
                Singleton<ChatModule>.Instance.AddSystemMsg(txt);
                Singleton<ToolManager>.Instance.ShowLineTip(txt, PageTypeTipLine.Item);
            }
        }

        _terriWarInfo.myScore = score;
    }

    /// <summary>
    /// Broadcasts OnTerriWarInfo only when the collected count actually changes.
    /// </summary>
    public void SetCollectNum(uint num)
    {
        if (_terriWarInfo.collectedNum == num)
        {
            return;
        }

        _terriWarInfo.collectedNum = num;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnTerriWarInfo);
    }

    //设置怪物血量信息
    public void SetTerriMonsters(Google.Protobuf.Collections.RepeatedField<TerritoryWarMonster> monsters)
    {
        // Rebuilds the monster list from the server snapshot. HP of the two doors, the crystal and
        // the shadow crystal is copied into TerriWarInfo by matching MonsterIdx against the ids
        // set in SetTerriWarInfo; other monsters are only listed.
        _terriMonsters.Clear();
        for (int i = 0; i < monsters.Count; i++)
        {
            TerritoryWarMonster m = monsters[i];
            if (m.MonsterIdx == _terriWarInfo.leftDoorId)
            {
                _terriWarInfo.leftHpMax = m.HpMax;
                _terriWarInfo.leftHpCur = m.CurHp;
            }
            else if (m.MonsterIdx == _terriWarInfo.rightDoorId)
            {
                _terriWarInfo.rightHpMax = m.HpMax;
                _terriWarInfo.rightHpCur = m.CurHp;
            }
            else if (m.MonsterIdx == _terriWarInfo.crystalId)
            {
                _terriWarInfo.crystalHpMax = m.HpMax;
                _terriWarInfo.crystalHpCur = m.CurHp;
            }
            else if (m.MonsterIdx == _terriWarInfo.shadowCrystalId)
            {
                _terriWarInfo.shadowCrystalHpMax = m.HpMax;
                _terriWarInfo.shadowCrystalHpCur = m.CurHp;
            }

            _terriMonsters.Add(m);
        }

        // Both events fire once, after the whole list has been processed.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnTerriWarInfo);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TerriWarNpcChange);
    }

    //设置Npc信息
    public void SetTerriNpcs(Google.Protobuf.Collections.RepeatedField<TerritoryWarNpc> npcs)
    {
        // Rebuilds the NPC list. For the NPC whose table type is the war door, State updates
        // doorState, and the change is broadcast only when the value differs.
        _terriNpcs.Clear();
        for (int i = 0; i < npcs.Count; i++)
        {
            TerritoryWarNpc n = npcs[i];

            if (((NpcListMeta)Singleton<DaoManager>.Instance.Query(DBName.NpcListDB, n.NpcId))
                .NpcType == EnumNpcType.TerriWarDoor)
            {
                //State=0 关闭  State=1开启 
                if (_terriWarInfo.doorState != n.State)
                {
                    _terriWarInfo.doorState = n.State;
                    // Unlike SetTerriNpc, this path does not call UpdateNpcState, so a full
                    // snapshot does not replay the door animation.
                    MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TerriWarDoorStateChange);
                }
            }

            _terriNpcs.Add(n);
        }

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnTerriWarInfo);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TerriWarNpcChange);
    }

    /// <summary>
    /// Applies one NPC change matched by NpcId. With isDel the first match is removed; otherwise an
    /// existing entry gets the new State, or an unknown NPC is appended. OnTerriWarInfo is
    /// broadcast in every case, even when a delete finds nothing.
    /// </summary>
    public void SetTerriNpc(TerritoryWarNpc npc, bool isDel = false)
    {
        bool found = false;
        for (int i = 0; i < this._terriNpcs.Count; i++)
        {
            if (this._terriNpcs[i].NpcId == npc.NpcId)
            {
                if (isDel)
                {
                    // Removing inside the loop is harmless because the loop breaks right after.
                    this._terriNpcs.Remove(this._terriNpcs[i]);
                    break;
                }

                if (((NpcListMeta)Singleton<DaoManager>.Instance.Query(DBName.NpcListDB, npc.NpcId))
                    .NpcType == EnumNpcType.TerriWarDoor)
                {
                    //State=0 关闭  State=1开启 
                    if (this._terriWarInfo.doorState != npc.State)
                    {
                        this._terriWarInfo.doorState = npc.State;
                        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TerriWarDoorStateChange);
                        // A door state change also replays the door animation in the scene.
                        UpdateNpcState();
                    }
                }

                // Only State is copied into the stored entry; the other fields of a known NPC keep
                // their old values.
                this._terriNpcs[i].State = npc.State;
                found = true;
                break;
            }
        }

        if (!found && !isDel)
        {
            this._terriNpcs.Add(npc);
        }

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnTerriWarInfo);
    }

    /// <summary>
    /// 更新NPC状态
    /// </summary>
    private void UpdateNpcState()
    {
        // Finds the first scene NPC entity whose ComNpc type is the war door. It plays ACT1 when
        // doorState is 1 and DEATH for any other value, and skips a missing or destroyed entity.
        Entity npcDoor = null;
        List<Entity> allNpc = MonoSingleton<CharManager>.Instance.GetAllNpc();
        for (int i = 0; i < allNpc.Count; i++)
        {
            if (allNpc[i].GetComponent<ComNpc>().GetNpcType() == EnumNpcType.TerriWarDoor)
            {
                npcDoor = allNpc[i];
                break;
            }
        }


        EnumActionType anim = _terriWarInfo.doorState == 1 ? EnumActionType.ACT1 : EnumActionType.DEATH;
        if (npcDoor != null && !npcDoor.isDestroy)
        {
            npcDoor.GetComponent<ComActionNpc>().PlayActionByPriority(anim);
        }
    }

    /// <summary>
    /// 获取所有祝福水晶
    /// </summary>
    /// <returns></returns>
    public List<TerriWarNpcInfo> GetAllBlessCrystal()
    {
        // Returns the bless-crystal NPCs of both crystal types with their server positions; empty
        // while there are no NPCs or no war info.
        List<TerriWarNpcInfo> list = new List<TerriWarNpcInfo>();
        if (_terriNpcs.Count == 0 || _terriWarInfo == null)
        {
            return list;
        }

        for (int i = 0; i < _terriNpcs.Count; i++)
        {
            TerritoryWarNpc tNpc = _terriNpcs[i];
            NpcListMeta meta = Singleton<DaoManager>.Instance.Query(DBName.NpcListDB, tNpc.NpcId) as NpcListMeta;
            if (meta.NpcType == EnumNpcType.TerriWarBlessCrystal ||
                meta.NpcType == EnumNpcType.TerriWarRedBlessCrystal)
            {
                TerriWarNpcInfo info = new TerriWarNpcInfo();
                // Axes are remapped: the server's X stays x, its height H becomes y and its Y
                // becomes z.
                info.posX = tNpc.X;
                info.posY = tNpc.H;
                info.posZ = tNpc.Y;
                info.meta = meta;
                list.Add(info);
            }
        }

        return list;
    }

    public List<TerriWarMiniPointInfo> GetAllTeriWarMiniPoint()
    {
        // Gathers minimap points: first the monsters of the territory row except the main crystal,
        // then the server NPC list. Requires TerriWarInfo.
        var rs = new List<TerriWarMiniPointInfo>();

        //怪物信息
        foreach (RefMonsterInfo monster in _terriWarInfo.terriMeta.dicMonsters.Values)
        {
            TerriWarMiniPointInfo info = new TerriWarMiniPointInfo();
            // The main crystal is skipped; the shadow crystal gets its own type, and every other
            // table monster is marked OtherDoor.
            if (monster.monsterId == _terriWarInfo.crystalId)
            {
                continue;
            }

            info.posX = monster.posX;
            info.posY = monster.posH;
            info.posZ = monster.posY;
            if (monster.monsterId == _terriWarInfo.shadowCrystalId)
            {
                info.type = EnumTerriWarPointType.ShadowCrystal;
            }
            else
            {
                info.type = EnumTerriWarPointType.OtherDoor;
            }

            rs.Add(info);
        }

        //Npc信息
        for (int i = 0; i < _terriNpcs.Count; i++)
        {
            TerritoryWarNpc tNpc = _terriNpcs[i];
            NpcListMeta meta = Singleton<DaoManager>.Instance.Query(DBName.NpcListDB, tNpc.NpcId) as NpcListMeta;
            TerriWarMiniPointInfo info = new TerriWarMiniPointInfo();
            // X and Y both 0 is read as no server position, so the NpcList row's fixed coordinates
            // are used instead.
            if (tNpc.X == 0 && tNpc.Y == 0)
            {
                info.posX = meta.Xpot;
                info.posY = meta.Hpot;
                info.posZ = meta.Ypot;
            }
            else
            {
                info.posX = tNpc.X;
                info.posY = tNpc.H;
                info.posZ = tNpc.Y;
            }

            // NPC types other than these four keep the default type of TerriWarMiniPointInfo.
            if (meta.NpcType == EnumNpcType.TerriWarBlessCrystal)
            {
                info.type = EnumTerriWarPointType.BlessCrystal;
            }
            else if (meta.NpcType == EnumNpcType.TerriWarDoor)
            {
                info.type = EnumTerriWarPointType.CenterDoor;
            }
            else if (meta.NpcType == EnumNpcType.TerriWarDoorSwitch)
            {
                info.type = EnumTerriWarPointType.DoorSwitch;
            }
            else if (meta.NpcType == EnumNpcType.TerriWarRedBlessCrystal)
            {
                info.type = EnumTerriWarPointType.RedBlessCrystal;
            }

            rs.Add(info);
        }

        return rs;
    }

    public bool IsInTerriWar()
    {
        // True when war info exists and the current map code equals the territory's war map code.
        if (_terriWarInfo == null)
        {
            return false;
        }

        return _terriWarInfo.terriMeta.WarMapCode == Singleton<MapModel>.Instance.mapCode;
    }

    public long GetLeaveTime()
    {
        // The time the player last left the war map, stored as a hero property and compared with
        // server seconds in EnterTerriWar.
        return Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_LeaveTerritoryWarMapTime);
    }

    /// <summary>
    /// Validates an enter request in order: no team, leave cooldown passed, a war identity for this
    /// territory, and room on both sides when war info exists. Each failure shows a tip and stops.
    /// Only then is a confirmation dialog shown, and its OK sends the Enter operation.
    /// </summary>
    public void EnterTerriWar(uint terriId, string name)
    {
        if (Singleton<TeamModel>.Instance.HasTeam())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DungeonModule_34");
            return;
        }

        var key = TerritoryDao.ConvertKey(Singleton<SeasonModel>.Instance.GetCurSeason(), (int) terriId);
        TerritoryMeta meta = Singleton<DaoManager>.Instance.Query(DBName.TerritoryDB, key) as TerritoryMeta;
        //刚离开封地战地图
        if (GetLeaveTime() + meta.EnterWarMapCdTime > Singleton<TimeManager>.Instance.ServerTimeSecInt)
        {
            // Example: the player left at 1000, EnterWarMapCdTime is 300 and the time is now 1200.
            // Since 1300 > 1200 entry is blocked, and the tip counts down to 1300.
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("TerriTory_61",
                Singleton<TimeManager>.Instance.GetCountdownTime((int) GetLeaveTime() + meta.EnterWarMapCdTime, false,
                    true)));
            return;
        }

        //既不是进攻方 也不是防守方
        if (GetTerriWarIdentity((int) terriId) == EnumIdentity.None)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TerriTory_45");
            return;
        }

        //人数达到上限
        if (_terriWarInfo != null)
        {
            // Entry is blocked when either side has reached PlayerNumLimit, whichever side the
            // player belongs to.
            if (_terriWarInfo.atkPalyerNUm >= meta.PlayerNumLimit || _terriWarInfo.defPlayerNum >= meta.PlayerNumLimit)
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("TerriTory_62");
                return;
            }
        }

        // The confirmation text is formatted with the cooldown length and the given name.
        Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.GetFormat("TerriTory_81",
            Singleton<TimeManager>.Instance.GetCountdownTime2(meta.EnterWarMapCdTime, true), name), () =>
        {
            TerritoryModule.Instance.SendTerriWarOpt(EnumTerriWarOptType.Enter, terriId, 0, 0);
        }, null, UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel, "");
    }

    /// <summary>
    /// Gives the local guild's identity in the war for a territory. It is None for unknown or
    /// unowned territories and Attacker when the guild is the attacker. It is Defender when the
    /// guild owns the territory under attack or holds the active assist-defence entry (strategy 5).
    /// </summary>
    public EnumIdentity GetTerriWarIdentity(int terriId)
    {
        TerritoryInfo info = GetTerriInfoByTerriId(terriId);
        //还没有占领者
        if (info == null || info.OwnerId == 0)
        {
            return EnumIdentity.None;
        }

        uint guildId = Singleton<GuildModel>.Instance.GetGuildId();
        if (info.AttackerId == guildId)
            return EnumIdentity.Attacker;
        // Owning a territory with no attacker falls through here, so the result is None unless an
        // assist entry matches.
        if (info.OwnerId == guildId && info.AttackerId > 0)
            return EnumIdentity.Defender;

        //协助防守
        TerriStrategyInfo stgInfo = GetTerriStrategyInfo(terriId, 5);
        if (stgInfo != null && stgInfo.guildId == guildId)
            return EnumIdentity.Defender;


        return EnumIdentity.None;
    }

    public bool IsAttacker()
    {
        // Uses the territory of the current war info, which must already exist.
        EnumIdentity identity = GetTerriWarIdentity((int) _terriWarInfo.terriId);
        return identity == EnumIdentity.Attacker;
    }

    public void SetTerriWarSettlementInfo(TerritoryWarSettlement settlement)
    {
        //处理结算界面信息
        _settlementInfo = settlement;
        // isOver stops later SetTerriWarInfo calls from moving endTime, which is fixed here at 60
        // seconds from now.
        _terriWarInfo.isOver = true;
        EnumIdentity identity = GetTerriWarIdentity((int) settlement.TerritoryId);
        _terriWarInfo.endTime = Singleton<TimeManager>.Instance.ServerTimeSecInt + 60;
        // The settlement object is passed as panel data; the TerriWarEnd broadcast that follows
        // lets open panels react.
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TerritoryWarResultView, 0, false,
            settlement);
        //通知界面战斗结束
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.TerriWarEnd);
    }

    public string GetShareStr()
    {
        // Builds the share text from the stored settlement, so one must have been received. The
        // total is the sum of the five score parts, and fields are joined with & in a fixed order.
        // Example: scores 10, 20, 5, 30 and 15 give a total of 80.
        long total = _settlementInfo.MyCollectScore + _settlementInfo.MyKillScore + _settlementInfo.MyHelpKillScore +
                    _settlementInfo.MyDoorScore + _settlementInfo.MyCrystalScore;

        string rankMsg = string.Format("{0}&{1}&{2}&", Singleton<HeroModel>.Instance.GetHeroName(),
            Singleton<GuildModel>.Instance.GetGuildName(), _settlementInfo.TerritoryId);
        string msg1 = string.Format("{0}&{1}&{2}&{3}&{4} &", _settlementInfo.Result, _settlementInfo.MyKillNum,
            _settlementInfo.MyHelpKillNum, _settlementInfo.MySerialKillNum, total);
        string msg2 = string.Format("{0}&{1}&{2}&{3}&{4}", _settlementInfo.MyKillScore, _settlementInfo.MyDoorScore,
            _settlementInfo.MyHelpKillScore, _settlementInfo.MyCrystalScore, _settlementInfo.MyCollectScore);
        string shareStr = LanguageManager.GetFormat("TerriTory_70", (rankMsg + msg1 + msg2),
            Singleton<HeroModel>.Instance.GetHeroName());
        return shareStr;
    }

    /// <summary>
    /// Returns the current dungeon's energy-monster progress as (killed, required). It walks the
    /// trigger rows from last to first. Along the way it notes whether an energy-monster row
    /// matches the current state and the last such row above it. It stops at the first such row
    /// below the state.
    /// </summary>
    public (int cur, int max) GetEnergyMonsterNum()
    {
        if (Singleton<DungeonModel>.Instance.curDungeonInfo == null)
        {
            return (0, 0);
        }

        int state = Singleton<DungeonModel>.Instance.curDungeonInfo.State;
        int dmid = Singleton<DungeonModel>.Instance.curDungeonInfo.DmID;
        bool found = false;
        int preNum = 0;
        int nextNum = 0;
        List<DuplicateTriggerMeta> metas =
            ((DuplicateTriggerDao) Singleton<DaoManager>.Instance.GetDao(DBName.DuplicateTriggerDB)).GetTriggerMetas(
                dmid);
        // Example: energy rows at states 2 and 5, listed in that order, with current state 3. Row
        // 5 sets nextNum, row 2 sets preNum and breaks, and found stays false.
        for (int i = metas.Count - 1; i >= 0; i--)
        {
            DuplicateTriggerMeta m = metas[i];
            if (m.Statues == state && m.MarkType == EnumDupStatuesMarkType.EnergyMonster)
            {
                found = true;
            }

            if (m.Statues > state && m.MarkType == EnumDupStatuesMarkType.EnergyMonster)
            {
                nextNum = m.Statues;
            }

            if (m.Statues < state && m.MarkType == EnumDupStatuesMarkType.EnergyMonster)
            {
                preNum = m.Statues;
                break;
            }
        }


        int cur = 0;
        int max = 0;
        if (!found)
        {
            // Past the stage, it is shown as complete (cur equals max), using the cached count or
            // else the monster total of that earlier stage.
            if (preNum != 0)
            {
                if (_energyMonsterNum == 0)
                {
                    _energyMonsterNum = GetMonsterNumByStatues(metas, preNum);
                }

                cur = _energyMonsterNum;
                max = _energyMonsterNum;
            }
            else if (nextNum != 0)
            {
                // Before any stage, the display is 0 of the next stage's monster total.
                _energyMonsterNum = GetMonsterNumByStatues(metas, nextNum);
                cur = 0;
                max = _energyMonsterNum;
            }
        }
        else
        {
            // Inside the stage, the live kill counters are summed, and the total is cached for the
            // later completed display.
            var monList = Singleton<DungeonModel>.Instance.curDungeonInfo.MonList;
            for (int i = 0; i < monList.Count; i++)
            {
                cur += monList[i].CurKillNum;
                max += monList[i].MaxKillNum;
            }

            _energyMonsterNum = max;
        }


        return (cur, max);
    }

    /// <summary>
    /// Sums MonNum over rows of the given state that spawn a monster (MonsterIdx not 0). Example:
    /// two such rows with 6 and 4 give 10.
    /// </summary>
    public int GetMonsterNumByStatues(List<DuplicateTriggerMeta> metas, int statues)
    {
        int n = 0;
        for (int i = 0; i < metas.Count; i++)
        {
            if (metas[i].Statues == statues && metas[i].MonsterIdx != 0)
            {
                n += metas[i].MonNum;
            }
        }

        return n;
    }

    /// <summary>
    /// Counts AddBuff trigger rows whose state has been reached. It walks the rows in list order
    /// and stops at the first row of any type beyond the current state. Example: state 4 with
    /// AddBuff rows at 2 and 3 followed by a row at 5 gives 2.
    /// </summary>
    public int GetKillAvaterCount()
    {
        int count = 0;
        List<DuplicateTriggerMeta> allMetas =
            ((DuplicateTriggerDao) Singleton<DaoManager>.Instance.GetDao(DBName.DuplicateTriggerDB)).GetTriggerMetas(
                Singleton<DungeonModel>.Instance.curDungeonInfo.DmID);
        for (int i = 0; i < allMetas.Count; i++)
        {
            DuplicateTriggerMeta m = allMetas[i];
            //到达阶段
            if (m.MarkType == EnumDupStatuesMarkType.AddBuff &&
                m.Statues <= Singleton<DungeonModel>.Instance.curDungeonInfo.State)
            {
                count++;
            }
            else if (Singleton<DungeonModel>.Instance.curDungeonInfo.State < m.Statues)
            {
                //不再检测后续分身Npc
                break;
            }
        }

        return count;
    }

    /// <summary>
    /// Looks only at the trigger rows of the current state: any BossAvater row means AvaterArrived,
    /// otherwise the result is WaitForSummon.
    /// </summary>
    public EnumGuildDupState GetGuildDupAvaterState()
    {
        List<DuplicateTriggerMeta> metas =
            ((DuplicateTriggerDao) Singleton<DaoManager>.Instance.GetDao(DBName.DuplicateTriggerDB))
            .GetTriggerMetasByStatus(Singleton<DungeonModel>.Instance.curDungeonInfo.DmID,
                Singleton<DungeonModel>.Instance.curDungeonInfo.State);
        for (int i = 0; i < metas.Count; i++)
        {
            if (metas[i].MarkType == EnumDupStatuesMarkType.BossAvater)
            {
                return EnumGuildDupState.AvaterArrived;
            }
        }

        return EnumGuildDupState.WaitForSummon;
    }

    /// <summary>
    /// 拉取五大策略功能的开放时间
    /// </summary>
    /// <returns></returns>
    public int GetTerriWarFunOpenTime()
    {
        // Server time when the war strategy features open. The season unlock row gives season
        // begin + (SeasonDay - 1) * 86400; without that row, the general unlock row's OpenDay
        // counts from the server open day the same way. Example: SeasonDay 5 gives begin + 345600.
        var id = SeasonFunctionUnlockDao.ConvertId(Singleton<SeasonModel>.Instance.GetCurSeason(),
            (int) UnlockId.TerriWar);
        var seasonFuncUnlock = Singleton<DaoManager>.Instance.Query(DBName.SeasonFunctionUnlockDB, id, false) as
            SeasonFunctionUnlockMeta;

        if (seasonFuncUnlock != null)
        {
            return (int) Singleton<SeasonModel>.Instance.GetSeaonBeginTime() +
                   (seasonFuncUnlock.SeasonDay - 1) * 86400;
        }

        var g = Singleton<DaoManager>.Instance.Query(DBName.FunctionUnlockDB, (int) UnlockId.TerriWar)
            as FunctionUnlockMeta;

        return Singleton<TimeManager>.Instance.GetServerOpenDayTime() + (g.OpenDay - 1) * 86400;
    }

    /// <summary>
    /// 获取开荒怪物的血量显示
    /// </summary>   
    public string GetKaiHuangMonsterHpShow(int terriId)
    {
        // Formats the monster HP percent of a territory's clearing dungeon. With no info or with
        // WeakenDupTimes 0, it shows 100% in the first colour.
        TerritoryInfo info = GetTerriInfoByTerriId(terriId);
        if (info == null || info.WeakenDupTimes == 0)
        {
            return "[color=#628d3e]100%[/color]";
        }

        var season = Singleton<SeasonModel>.Instance.GetCurSeason();
        var key = TerritoryDao.ConvertKey(season, terriId);
        TerritoryMeta meta = Singleton<DaoManager>.Instance.Query(DBName.TerritoryDB, key) as TerritoryMeta;

        GameData gd = new GameData();
        // The trigger row is looked up by duplicate id and state 0.
        gd["duplicateId"] = meta.DuplicateId;
        gd["state"] = 0; //第一个阶段是怪物阶段
        DuplicateTriggerMeta d = Singleton<DaoManager>.Instance.Query(DBName.DuplicateTriggerDB, gd) as
            DuplicateTriggerMeta;

        // Each weakening adds HpMax percentage points, with a floor of 10. Example: HpMax -15 with
        // WeakenDupTimes 3 gives 55; with 8 it gives -20, which is raised to 10.
        long perHp = 100 + d.HpMax * info.WeakenDupTimes;
        if (perHp < 10)
        {
            perHp = 10;
        }

        return string.Format("[color=#{0}]{1}%[/color]", "a73939", perHp);
    }


    /// <summary>
    /// 该国家封地的城防Hp百分比
    /// </summary>   
    public string GetTerriHpShow(int terriId)
    {
        // Formats the defence HP percent of an owned territory. The value depends on how many
        // cached territories the same owner holds and on an active bombard entry (strategy 2).
        TerritoryInfo info = GetTerriInfoByTerriId(terriId);
        if (info == null || info.OwnerId == 0)
        {
            return "[color=#628d3e]100%[/color]";
        }

        int ownerTerriCount = 0;
        foreach (TerritoryInfo inf in _territoryInfoList.Values)
        {
            if (inf.OwnerId == info.OwnerId)
            {
                ownerTerriCount += 1;
            }
        }

        GlobalMeta gm = GlobalDao.GetGlobal();
        TerriStrategyInfo stgInfo = GetTerriStrategyInfo(terriId, 2);
        long hpStgValue = stgInfo == null ? 0 : stgInfo.effectValue;
        // Example: the owner holds 2, TerHpPctFixed[2] is 20 and the bombard effectValue is 15,
        // giving 65%. Without a fixed entry only the bombard value is subtracted; with neither,
        // the 100% text is returned.
        if (gm.TerHpPctFixed.ContainsKey(ownerTerriCount))
        {
            //负数有颜色-号 所以要+
            return string.Format("[color=#{0}]{1}%[/color]", "a73939", 100 - gm.TerHpPctFixed[ownerTerriCount] - hpStgValue);
        }
        else if (hpStgValue > 0)
        {
            return string.Format("[color=#{0}]{1}%[/color]", "a73939", 100 - hpStgValue);
        }

        return "[color=#628d3e]100%[/color]";
    }

    public TerritoryActivityMeta GetCurSeasonTerriActMeta()
    {
        // Returns the activity row of the current season, otherwise the nearest earlier season's
        // row, stepping down one season at a time and never below 1. Example: season 5 has no row
        // but season 3 does, so 4 and then 3 are queried and row 3 is returned.
        int season = Singleton<SeasonModel>.Instance.GetCurSeason();

        var d = Singleton<DaoManager>.Instance.Query(DBName.TerritoryActivityDB, season, false);
        if (d == null)
        {
            //没有找到的时候，查询前面赛季的模板
            while (d == null)
            {
                season = Math.Max(season - 1, 1);
                d = Singleton<DaoManager>.Instance.Query(DBName.TerritoryActivityDB, season, false);
            }
        }

        return d as TerritoryActivityMeta;
    }

    /// <summary>
    /// 清除该封地的策略Info
    /// </summary>   
    public void ClearTerriStrategyInfo(int terriId)
    {
        // Drops every strategy entry of the territory, and the list that held them.
        _dicStrategyInfo.Remove(terriId);
    }

    /// <summary>
    /// 更新某个封地的各种策略信息消息
    /// </summary>  
    public void UpdateTerriStrategyInfo(int terriId, string jsonStr, bool broadcast = false)
    {
        // Replaces all strategy entries of a territory from a JSON message whose payload sits
        // under "data". The entries are cleared first, so a message without "data" leaves none.
        ClearTerriStrategyInfo(terriId);
        JsonData oriJsonData = JsonMapper.ToObject<JsonData>(jsonStr);
        if (!oriJsonData.ContainsKey("data"))
        {
            return;
        }

        JsonData jsonData = oriJsonData["data"];

        //敌方炮击策略信息
        long hp = GetIntValue(jsonData, "ts_bombard_hp");
        string pName = GetStringValue(jsonData, "ts_bombard_username");
        long pId = GetIntValue(jsonData, "ts_bombard_userid");
        // Bombard (strategy 2) is stored only for a positive hp, which becomes the effectValue
        // that GetTerriHpShow reads.
        if (hp > 0)
        {
            SetTerriStrategyInfo(terriId, 2, hp, 0, pName, (uint) pId);
        }

        //协助防守信息
        long replacedefend_id = GetIntValue(jsonData, "ts_replacedefend_id");
        // Assist-defence (strategy 5) needs a positive guild id; GetTerriWarIdentity and
        // GetMyAllWarTerries look for this entry.
        if (replacedefend_id > 0)
        {
            string replacedefend_name = GetStringValue(jsonData, "ts_replacedefend_name");
            SetTerriStrategyInfo(terriId, 5, 0, 0, replacedefend_name, (uint) replacedefend_id);
        }

        //收益共享信息
        var incomeSharing = GetJsonDataValue(jsonData, "ts_shareincome");
        // ts_shareincome is an object keyed by guild id as text, whose values are arrays of gold
        // and guild name; each key adds one strategy 3 entry carrying both.
        if (incomeSharing != null)
        {
            for (int i = 0; i < incomeSharing.Keys.Count; i++)
            {
                string key = incomeSharing.Keys.ElementAt(i);
                int goldNum = (int) incomeSharing[key][0];
                string guildName = (string) incomeSharing[key][1];
                SetTerriStrategyInfo(terriId, 3, 0, goldNum, guildName, uint.Parse(key));
            }
        }

        //突袭的信息
        var raidJson = GetJsonDataValue(jsonData, "ts_raid");
        // ts_raid maps attacker guild ids to arrays whose first item is a time. Each key adds a
        // strategy 1 entry with that time as effectValue and no end, so the list overload of
        // GetTerriStrategyInfo filters it through IsRaider instead.
        if (raidJson != null)
        {
            for (int i = 0; i < raidJson.Keys.Count; i++)
            {
                string key = raidJson.Keys.ElementAt(i);
                int time = (int) raidJson[key][0];
                SetTerriStrategyInfo(terriId, 1, time, 0, "", uint.Parse(key));
            }
        }

        //拒绝宣战信息
        long refuse_battle_time = GetIntValue(jsonData, "ts_refusebattle");
        // The refusal (strategy 4) is attributed to the territory's current owner, taken from the
        // cached info.
        if (refuse_battle_time > 0)
        {
            var info = GetTerriInfoByTerriId(terriId);
            SetTerriStrategyInfo(terriId, 4, refuse_battle_time, 0, info.OwnerName, info.OwnerId);
        }
    }

    /// <summary>  
    /// 获取对应Json数据 Int类型
    /// </summary>  
    private long GetIntValue(JsonData jsonData, string key)
    {
        // A missing key reads as 0, which every caller here treats as absent.
        if (jsonData.ContainsKey(key))
        {
            return (long) jsonData[key];
        }

        return 0;
    }

    /// <summary>
    /// 获取对应的Json数据 String类型
    /// </summary>   
    private string GetStringValue(JsonData jsonData, string key)
    {
        // A missing key reads as an empty string.
        if (jsonData.ContainsKey(key))
        {
            return (string) jsonData[key];
        }

        return string.Empty;
    }

    /// <summary>  
    /// 获取对应的Json数据  结构体
    /// </summary>  
    private JsonData GetJsonDataValue(JsonData jsonData, string key)
    {
        // A missing key gives null, so the caller skips the whole section.
        if (jsonData.ContainsKey(key))
        {
            return jsonData[key];
        }

        return null;
    }

    /// <summary>
    /// 设置该封地策略信息
    /// </summary>   
    public void SetTerriStrategyInfo(int terriId, int strategyId, long effectValue, int effectEnd, string guildName,
        uint guildId)
    {
        // Appends one entry to the territory's list and creates the list on first use. Duplicates
        // of one strategy id are kept, and the id-based lookup returns the first of them.
        if (!_dicStrategyInfo.ContainsKey(terriId))
        {
            TerriStrategyInfo t = new TerriStrategyInfo();
            t.strategyId = strategyId;
            t.effectEnd = effectEnd; //策略失效时间
            t.guildName = guildName;
            t.effectValue = effectValue;
            t.guildId = guildId;
            _dicStrategyInfo.Add(terriId, new List<TerriStrategyInfo> {t});
        }
        else
        {
            List<TerriStrategyInfo> infoList = this._dicStrategyInfo[terriId];
            TerriStrategyInfo info = new TerriStrategyInfo();
            info.strategyId = strategyId;
            info.effectEnd = effectEnd; //策略失效时间
            info.guildName = guildName;
            info.effectValue = effectValue;
            info.guildId = guildId;
            infoList.Add(info);
        }
    }

    /// <summary>
    /// 获取该封地策略信息
    /// </summary>   
    public List<TerriStrategyInfo> GetTerriStrategyInfo(int terriId)
    {
        // Returns the territory's entries that are still in effect. Expired entries are dropped,
        // raid entries stay only while IsRaider confirms the guild as attacker, and assist-defence
        // entries stay only when the owner is the local guild or a friend of it.
        List<TerriStrategyInfo> result = new List<TerriStrategyInfo>();
        if (_dicStrategyInfo.ContainsKey(terriId))
        {
            var list = _dicStrategyInfo[terriId];
            foreach (TerriStrategyInfo info in list)
            {
                // An effectEnd of 0 means no expiry. Example: effectEnd 1000 at server time 1000
                // is dropped; at 999 it is kept.
                if (info.effectEnd > 0 && info.effectEnd - Singleton<TimeManager>.Instance.ServerTimeSecInt <= 0)
                {
                    continue;
                }

                //突袭策略已失效
                if (info.strategyId == 1)
                {
                    string gName;
                    bool isRaider = IsRaider(info.guildId, terriId, out gName);
                    if (!isRaider)
                    {
                        continue;
                    }

                    // This renames the stored entry itself, so later reads also see the attacker's
                    // name.
                    info.guildName = gName;
                }

                //策略5 ：检测协助对象是自己联盟或者已经有友好/中立/敌对的关系
                if (info.strategyId == 5)
                {
                    TerritoryInfo terriInfo = GetTerriInfoByTerriId(terriId);
                    if (!Singleton<GuildModel>.Instance.IsMyGuildFriend(terriInfo.OwnerId) &&
                        Singleton<GuildModel>.Instance.GetGuildId() != terriInfo.OwnerId)
                    {
                        continue;
                    }
                }

                result.Add(info);
            }
        }

        return result;
    }

    //是否进攻封地的联盟
    private bool IsRaider(uint guildId, int terriId, out string guildName)
    {
        // Repeats the raid-start check of CheckIsRaidLock, then compares the territory's current
        // attacker with the guild id. guildName gets the attacker's name whenever the info exists,
        // even when the ids differ.
        guildName = "";
        TerritoryStrategyMeta meta = Singleton<DaoManager>.Instance.Query(DBName.TerritoryStrategyDB, 1)
            as TerritoryStrategyMeta;
        int week = Singleton<TimeManager>.Instance.GetCurWeekDay();
        if (!meta.OpenWeekday.Contains(week.ToString()))
        {
            return false;
        }

        int openTime = Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(meta.OpenHour.Split(',')[1]);
        if (Singleton<TimeManager>.Instance.GetTodayTimeSecond() < openTime)
        {
            return false;
        }

        var info = GetTerriInfoByTerriId(terriId);
        if (info == null)
        {
            return false;
        }

        guildName = info.AttackerName;
        return info.AttackerId == guildId;
    }

    /// <summary>
    /// 获取某个封地某个策略的显示数据
    /// </summary>   
    public TerriStrategyInfo GetTerriStrategyInfo(int terriId, int strategyId, bool checkMyGuild = false)
    {
        // Returns the first entry with the strategy id and, when checkMyGuild is set, the local
        // guild id. If that entry has expired the result is null, even when a later matching entry
        // is active. Unlike the list overload, no raid or friendship filter applies.
        if (_dicStrategyInfo.ContainsKey(terriId))
        {
            var list = _dicStrategyInfo[terriId];
            foreach (TerriStrategyInfo info in list)
            {
                if (info.strategyId == strategyId)
                {
                    if (!checkMyGuild || info.guildId == Singleton<GuildModel>.Instance.GetGuildId())
                    {
                        if (info.effectEnd > 0 &&
                            info.effectEnd - Singleton<TimeManager>.Instance.ServerTimeSecInt <= 0)
                        {
                            return null;
                        }

                        return info;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// 得到该联盟有几个封地
    /// </summary>   
    public int GetHaveTerriCount(uint guildId)
    {
        // Counts the cached territories whose owner equals the guild id; passing 0 counts the
        // unowned ones.
        int count = 0;
        foreach (TerritoryInfo info in _territoryInfoList.Values)
        {
            if (info.OwnerId == guildId)
            {
                count += 1;
            }
        }

        return count;
    }

    public void SetBuyBuffList(HashSet<uint> buyList)
    {
    }

    public bool HasBuyBuff(uint goodsId)
    {
        // The bought buff is a hero string property holding one goods id as a number; empty means
        // none, and int.Parse throws on non-numeric text.
        string buffInfo = Singleton<HeroModel>.Instance.GetStringProp(PropCode.Attr_TerritoryWarBuff);
        return !string.IsNullOrEmpty(buffInfo) && int.Parse(buffInfo) == goodsId;
    }

    public bool HasBuff()
    {
        string buffInfo = Singleton<HeroModel>.Instance.GetStringProp(PropCode.Attr_TerritoryWarBuff);
        // Any positive parsed id counts as having a buff.
        return !string.IsNullOrEmpty(buffInfo) && int.Parse(buffInfo) > 0;
    }

    /// <summary>
    /// 今天是否是开荒
    /// </summary>
    public bool IsTodayHasKaiHuangOpen()
    {
        //赛季已开始，且今天是封地开荒开启日
        int curSeason = Singleton<SeasonModel>.Instance.GetCurSeason();
        // Runs the same season-started checks as GetIsFunTerriOpen. It is then true only when the
        // day part of the first row's OpenTime equals the current season day. Example: day part 3
        // on season day 3 is true; on day 4 it is false.
        if (curSeason <= 0)
        {
            return false;
        }

        uint seaonBeginTime = Singleton<SeasonModel>.Instance.GetSeaonBeginTime();
        int zeroSeasonBeginTime = (int) seaonBeginTime;
        if (zeroSeasonBeginTime <= 0 || zeroSeasonBeginTime > Singleton<TimeManager>.Instance.ServerTimeSecInt)
        {
            return false;
        }

        List<TerritoryMeta> metaList = ((TerritoryDao) Singleton<DaoManager>.Instance.GetDao(DBName.TerritoryDB))
            .QueryAllBySeason(curSeason);
        int curSeasonDay = Singleton<SeasonModel>.Instance.GetCurSeasonDay();
        if (metaList.Count > 0 &&
            int.Parse(metaList[0].OpenTime.Split(",", StringSplitOptions.None)[0]) == curSeasonDay)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 封地战结束后战斗结算界面信息
    /// </summary>   
    private TerritoryWarSettlement _settlementInfo;

    /// <summary>
    /// 能量怪的数量
    /// </summary>
    private int _energyMonsterNum = 0;

    /// <summary>
    /// 当前封地战策略信息 key：封地Id,value：对应封地信息
    /// </summary>
    private Dictionary<int, List<TerriStrategyInfo>> _dicStrategyInfo = new Dictionary<int, List<TerriStrategyInfo>>();
}
