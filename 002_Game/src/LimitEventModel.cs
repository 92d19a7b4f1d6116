/*
 * Keeps a sorted list of time-limited events for display. Each event id is stored in one of four
 * state dictionaries: running, upcoming, closed or not yet unlocked. Init subscribes to level,
 * property, day, function-open, guild and territory signals, and each handler re-runs UpdateEvent
 * for the ids it affects. UpdateEvent either calls a per-id handler from UpdateSpecial or reads
 * the event's state through the notice table's dao and moves the id between dictionaries. After
 * changes, ResetAllList rebuilds _allLimitEvents from the dictionaries, and GetLimitEventList
 * hands out a copy of it, initializing on demand if InitEvents has not yet succeeded.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System;
using NetCmd;

/// <summary>
/// 限时活动（公告）数据模型
/// </summary>
public class LimitEventModel : Singleton<LimitEventModel>
{
    #region variable
    /// <summary>
    /// 正在进行中的活动
    /// </summary>
    private ConcurrentDictionary<int, LimitEventData> _duringEvents = new ConcurrentDictionary<int, LimitEventData>();

    /// <summary>
    /// 将要开始的活动
    /// </summary>
    private ConcurrentDictionary<int, LimitEventData> _nextEvents = new ConcurrentDictionary<int, LimitEventData>();

    /// <summary>
    /// 已经结束的活动
    /// </summary>
    private ConcurrentDictionary<int, LimitEventData> _closeEvents = new ConcurrentDictionary<int, LimitEventData>();

    /// <summary>
    /// 还未达成开启条件的活动
    /// </summary>
    private ConcurrentDictionary<int, LimitEventData> _unOpenEvents = new ConcurrentDictionary<int, LimitEventData>();

    /// <summary>
    /// 最终要显示的活动列表
    /// </summary>
    private List<LimitEventData> _allLimitEvents = new List<LimitEventData>();

    /// <summary>
    /// 明天第一个活动
    /// </summary>
    private LimitEventData _tomorrowOne = null;

    /// <summary>
    /// Null until the id 900 handler finds a season task that has not started yet; it then holds
    /// that task's preview window and meta.
    /// </summary>
    public SeasonTaskPreview SeasonTaskPreview { get { return _seasonTaskPreview; } }
    private SeasonTaskPreview _seasonTaskPreview;

    /// <summary>
    /// Set only after InitEvents has run with a known server time; GetLimitEventList checks it so
    /// it can initialize on demand.
    /// </summary>
    private bool _isInited = false;

    #endregion

    #region event

    public override void Dispose()
    {
    }

    /// <summary>
    /// Empties every state dictionary and the display list and drops the tomorrow cache; clearing
    /// _isInited makes the next GetLimitEventList call rebuild from the tables.
    /// </summary>
    public void Clear()
    {
        _duringEvents.Clear();
        _nextEvents.Clear();
        _closeEvents.Clear();
        _unOpenEvents.Clear();
        _allLimitEvents.Clear();
        _tomorrowOne = null;
        _isInited = false;
    }

    /// <summary>
    /// The first InitEvents call does nothing until server time is known; the OnFirstServerTime and
    /// OnInitFunOpen handlers call InitEvents again so the lists fill once that data arrives.
    /// </summary>
    public override void Init()
    {
        InitEvents();
        Singleton<PropertyObserverManager>.Instance.AddMineListener(101, OnLevelUp);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(1371, OnMonsterSiegeRewardTimeChange);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnDayChange, OnDayChange);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnFunOpenChange, OnFunOpen);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.GuildMyGuildDelete, OnGuildChange);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.GuildMyGuildInfoChange, OnGuildChange);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnTerriInfo, OnTerriInfo);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnFirstServerTime, OnFirstServerTimer);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnInitFunOpen, OnInitFunOpen);
    }

    private void OnFirstServerTimer(object obj)
    {
        InitEvents();
    }

    private void OnInitFunOpen(object obj)
    {
        InitEvents();
    }

    /// <summary>
    /// Returns a new list holding the same LimitEventData objects, so callers can reorder or trim
    /// it without touching _allLimitEvents, while edits to the items themselves are shared.
    /// </summary>
    public List<LimitEventData> GetLimitEventList()
    {
        if (!_isInited)
        {
            InitEvents();
        }

        List<LimitEventData> list = new List<LimitEventData>();
        for (int i = 0; i < _allLimitEvents.Count; i++)
            list.Add(_allLimitEvents[i]);
        return list;
    }
    
    /// <summary>
    /// Caches the first notice, in QueryAll order, whose timestamp query (third argument true)
    /// reports state Next, and relabels that object's state to Tomorrow. Pass reset to search
    /// again, as OnDayChange does. If nothing matches, the previously cached value is returned,
    /// which is null on first use.
    /// </summary>
    public LimitEventData TryGetOneTomorrow(bool reset = false)
    {
        if (_tomorrowOne != null && !reset)
        {
            return _tomorrowOne;
        }
        List<IMeta> metas = Singleton<DaoManager>.Instance.QueryAll(DBName.TimeLimitNoticeDB);
        TimeLimitNoticeDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.TimeLimitNoticeDB) as TimeLimitNoticeDao;
        foreach (IMeta meta in metas)
        {
            var _meta = meta as TimeLimitNoticeMeta;
            dao.queryOneByTimeStamp(_meta.Id, out var eventData, true);
            if (eventData != null && eventData.state == EnumEventState.Next)
            {
                _tomorrowOne = eventData;
                _tomorrowOne.state = EnumEventState.Tomorrow;
                break;
            }
        }
        return _tomorrowOne;
    }
    /// <summary>
    /// 初始化事件
    /// </summary>
    private void InitEvents()
    {
        // Without a server time every timestamp comparison would be meaningless, so initialization
        // is skipped and _isInited stays false.
        if (Singleton<TimeManager>.Instance.ServerTimeSecInt <= 0)
        {
            return;
        }
        foreach (IMeta metas in Singleton<DaoManager>.Instance.QueryAll(DBName.TimeLimitNoticeDB))
        {
            var _meta = metas as TimeLimitNoticeMeta;
            // resetAllList is false, so the list is rebuilt once after the loop and the generic
            // During path posts no scrolling announcement for events already running at load;
            // per-id handlers still rebuild on their own changes.
            UpdateEvent(_meta.Id, false);
        }
        ResetAllList();
        _isInited = true;
    }

    /// <summary>
    /// If the id is already running, only its closeTime is taken from the new data and the rest of
    /// the existing object is kept; otherwise the given object is stored as is.
    /// </summary>
    public void AddEvent(LimitEventData eventData)
    {
        CatchZero(eventData.id);
        if (_duringEvents.ContainsKey(eventData.id))
        {
            UpdateEventByData(eventData);
        }
        else
        {
            _duringEvents.TryAdd(eventData.id, eventData);
        }
        ResetAllList();
    }

    /// <summary>
    /// Only the running set is touched; an id sitting in the upcoming, closed or unopened set stays
    /// there, and the display list is rebuilt only when something was removed.
    /// </summary>
    public void RemoveEvent(int id)
    {
        if (_duringEvents.ContainsKey(id))
        {
            _duringEvents.TryRemove(id, out LimitEventData _);
            ResetAllList();
        }
    }

    /// <summary>
    /// Per-id overrides for UpdateEvent: when an id has an entry here, the generic table lookup is
    /// skipped entirely. The lambdas reach the model through the singleton instance because a field
    /// initializer cannot use this.
    /// </summary>
    Dictionary<int, Action<int>> UpdateSpecial = new Dictionary<int, Action<int>>
    {
        [500]=(int id)=> //帮派秘境
        {
            // Ids 500 and 600 only remove themselves while the guild dungeon is not open; they
            // never add an entry here.
            if(Singleton<GuildDungeonModel>.Instance.GetDungeonState() == DungeonState.NotOpen){
                Singleton<LimitEventModel>.Instance.RemoveEvent(id);
            }
        },
        [600]=(int id)=> //海底秘境
        {
            if(Singleton<GuildDungeonModel>.Instance.GetDungeonState() == DungeonState.NotOpen){
                Singleton<LimitEventModel>.Instance.RemoveEvent(id);
            }
        },
        [700]=(int id)=> //领土约战
        {
            // Ids 700 and 800 follow the same removal-only rule, using the territory state.
            if(Singleton<TerritoryModel>.Instance.GetTdState() == EnumTdState.NotOpen){
                Singleton<LimitEventModel>.Instance.RemoveEvent(id);
            }
        },
        [800]=(int id)=> //领土战
        {
            if(Singleton<TerritoryModel>.Instance.GetTdState() == EnumTdState.NotOpen){
                Singleton<LimitEventModel>.Instance.RemoveEvent(id);
            }
        },
        [900] =(int id)=>//赛季战令
        {      
              // While the Season function is closed, the event is parked in _unOpenEvents under
              // key 900 with only its meta set, so OnFunOpen can find it through meta.Association
              // and re-run this handler.
              if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Season, false))
             {
                  LimitEventModel.Instance.RemoveEvent(id);
                  LimitEventModel.Instance._unOpenEvents.TryAdd(900, new LimitEventData { meta = Singleton<DaoManager>.Instance.Query(DBName.TimeLimitNoticeDB, id) as TimeLimitNoticeMeta });
                  return;
             }
              SeasonStageMeta stageMeta = Singleton<SeasonModel>.Instance.GetCurStageMeta();
              // No current stage, or a stage with TaskId 0, means there is no season task to list.
              if (stageMeta == null||stageMeta.TaskId==0)
              {
                 LimitEventModel.Instance.RemoveEvent(id);
                 return;
              }
              GameData taskKey=new GameData();
              taskKey["taskId"]=stageMeta.TaskId;
              taskKey["season"] =stageMeta.SeasonId;
              SeasonTaskMeta taskMeta = Singleton<DaoManager>.Instance.Query(DBName.SeasonTaskDB, taskKey) as SeasonTaskMeta;
             if (taskMeta == null)
             {
                LimitEventModel.Instance.RemoveEvent(id);
                return;
             }
             int startTime = (int)Singleton<SeasonModel>.Instance.GetSeaonBeginTime();
             string[] st = taskMeta.BeginTime.Split(',');
             // BeginTime has the form "day,time"; the handler only acts on the season day named in
             // its first field.
             if(Singleton<SeasonModel>.Instance.GetCurSeasonDay()!=int.Parse(st[0]))
             {
                LimitEventModel.Instance.RemoveEvent(id);
                return;//不是当前赛季时间
             }     
             // Absolute start = season begin + whole days before that day + seconds of the time
             // field − 18000. For example, st[0] = "3" adds 86400 × 2 = 172800 seconds for the day
             // term.
             startTime += 86400 * (int.Parse(st[0]) -1) + Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(st[1])-18000;
             int closeTime;

             // Before the start, record an upcoming entry sorted by its start timestamp, refresh
             // the preview and return.
             if (startTime > Singleton<TimeManager>.Instance.ServerTimeSecInt)
               {
                   LimitEventData eventNext = new LimitEventData();
                   eventNext.state = EnumEventState.Next;
                   var meta = Singleton<DaoManager>.Instance.Query(DBName.TimeLimitNoticeDB, id) as TimeLimitNoticeMeta;
                   eventNext.name = meta.Name;
                   eventNext.meta = meta;
                   eventNext.nextTime = startTime;
                   eventNext.sort = startTime;
                   eventNext.showTime = st[1];
                   eventNext.jumpId = 100012;
                   eventNext.id = id;
                   // An existing upcoming entry for this id is kept unchanged, so a repeated pass
                   // does not rebuild the list.
                   if (!LimitEventModel.Instance._nextEvents.ContainsKey(id))
                     {
                         LimitEventModel.Instance._nextEvents.TryAdd(id, eventNext);
                         LimitEventModel.Instance._duringEvents.TryRemove(id, out var _);
                         LimitEventModel.Instance._closeEvents.TryRemove(id, out var _);
                         LimitEventModel.Instance.ResetAllList();
                     }
                   if (LimitEventModel.Instance._seasonTaskPreview == null)
                   {
                       LimitEventModel.Instance._seasonTaskPreview = new SeasonTaskPreview();
                   }
                  // PreviewTime uses the same "day,time" form and offset; the preview window runs
                  // from pretime to the task start.
                  string[] pt = taskMeta.PreviewTime.Split(',');
                  int pretime = (int)Singleton<SeasonModel>.Instance.GetSeaonBeginTime() + 86400 * (int.Parse(pt[0]) - 1) + Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(pt[1]) - 18000;
                  LimitEventModel.Instance._seasonTaskPreview.preStartTime = pretime;
                  LimitEventModel.Instance._seasonTaskPreview.meta = taskMeta;
                  LimitEventModel.Instance._seasonTaskPreview.preEndTime = startTime;
                  // A preview time still in the future is scheduled through the time manager; one
                  // already past adds the preview task at once.
                  if (pretime - Singleton<TimeManager>.Instance.ServerTimeSecInt > 0)
                  {
                      Singleton<TimeManager>.Instance.DelayDoByTime(pretime, () => { Singleton<TaskModule>.Instance.AddPreviewSeasonTask(true); });
                  }
                  else
                  {
                      Singleton<TaskModule>.Instance.AddPreviewSeasonTask(true);
                  }

                  return;
               }
            // From here the task has started: the computed start is kept for the event's
            // startTime, and the same variable is reused for the end time computed from EndTime.
            closeTime = startTime;

            startTime = (int)Singleton<SeasonModel>.Instance.GetSeaonBeginTime();
            string[] et = taskMeta.EndTime.Split(',');
            startTime += 86400 * (int.Parse(et[0]) - 1) + Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(et[1])-18000;
            // Before the end, list it as running, sorted by the meta's SecondSort; once the end
            // has passed, the event is removed.
            if (startTime > Singleton<TimeManager>.Instance.ServerTimeSecInt)
            {
                LimitEventData eventRuning = new LimitEventData();
                eventRuning.state = EnumEventState.During;
                var meta = Singleton<DaoManager>.Instance.Query(DBName.TimeLimitNoticeDB, id) as TimeLimitNoticeMeta;
                eventRuning.name = meta.Name;
                eventRuning.meta = meta;
                eventRuning.startTime = closeTime;
                eventRuning.closeTime = startTime;
                eventRuning.sort = meta.SecondSort;
                eventRuning.jumpId = 100012;
                eventRuning.id = id;
                if (!LimitEventModel.Instance._duringEvents.ContainsKey(id))
                {
                    LimitEventModel.Instance._duringEvents.TryAdd(id, eventRuning);
                    LimitEventModel.Instance._nextEvents.TryRemove(id, out var _);
                    LimitEventModel.Instance._closeEvents.TryRemove(id, out var _);
                    LimitEventModel.Instance.ResetAllList();
                }
               
            }
            else
            {
                LimitEventModel.Instance.RemoveEvent(id);
            }
    },
        [11001]=(int id)=>//领土战
        {
            // The 11001 entry fans out into one running entry per territory the guild is at war
            // over, keyed by territory id, so old sub-entries are cleared first on every pass.
            EnumTerriModeState curState = Singleton<TerritoryModel>.Instance.GetTerriModeState();
            //清理该事件的所有子事件
            //重建事件or清理总事件
            if (curState != EnumTerriModeState.Battle)
            {
                LimitEventModel.Instance.RemoveTerriFightEvent();
                // In the declare and lock states, a hidden upcoming entry (showNext false) holds
                // today's first war hour, so UpdateNextEvents re-runs this handler once that time
                // passes without the entry appearing in the list.
                if (curState == EnumTerriModeState.Declare|| curState == EnumTerriModeState.DeclareLock|| curState == EnumTerriModeState.RaidLock)
                {
                  TerritoryActivityMeta terriActMeta= Singleton<TerritoryModel>.Instance.GetCurSeasonTerriActMeta();
                  int todaynoktime=Singleton<TimeManager>.Instance.GetServerTodayStartStamp()+Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(terriActMeta.TerritoryWarHour.Split(",")[0]);
                  LimitEventData eventData = new LimitEventData();
                  eventData.id = id;
                  eventData.nextTime = todaynoktime;
                  eventData.showNext = false;
                  LimitEventModel.Instance._nextEvents.TryAdd(id, eventData);
                  LimitEventModel.Instance.ResetAllList();
                }          
                return;
            }
            LimitEventModel.Instance.RemoveTerriFightEvent();
            //子事件分为多个単独的领土id
            List<TerritoryInfo> allMyWarTerri = Singleton<TerritoryModel>.Instance.GetMyAllWarTerries();
            uint myGuildId = Singleton<GuildModel>.Instance.GetGuildId();
            int todayWoktime = Singleton<TimeManager>.Instance.GetServerTodayStartStamp();
            TerritoryActivityMeta curTerriActmeta = Singleton<TerritoryModel>.Instance.GetCurSeasonTerriActMeta();
            TimeLimitNoticeMeta timeLimitNoticeMeta= Singleton<DaoManager>.Instance.Query(DBName.TimeLimitNoticeDB, id) as TimeLimitNoticeMeta;
            var noktimeArr = curTerriActmeta.TerritoryWarHour.Split(",");
            // TerritoryWarHour has the form "start,end", measured from the server's start of
            // today; all territory entries share these two times.
            int starttime = todayWoktime + Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(noktimeArr[0]);
            int closetime = todayWoktime + Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(noktimeArr[1]);

            for (int index=0; index <allMyWarTerri.Count;index ++)
            {
                var data = allMyWarTerri[index];
                // The name format differs for attacker and defender, decided by whether the
                // attacking guild id equals the player's guild id.
                bool isAtker = data.AttackerId == myGuildId;
                var key = TerritoryDao.ConvertKey(Singleton<SeasonModel>.Instance.GetCurSeason(), data.Id);
                var meta = Singleton<DaoManager>.Instance.Query(DBName.TerritoryDB, key) as TerritoryMeta;
                LimitEventData eventData = new LimitEventData();
                eventData.id = data.Id;
                eventData.name = isAtker ? LanguageManager.GetFormat("TerriTory_57",meta.TerritoryName) : LanguageManager.GetFormat("TerriTory_58", meta.TerritoryName);
                eventData.startTime = starttime;
                eventData.closeTime = closetime;
                eventData.meta = timeLimitNoticeMeta;
                eventData.sort = timeLimitNoticeMeta.SecondSort;
                eventData.state = EnumEventState.During;
                // TryAdd keeps the first entry stored under a territory id, and these ids share
                // the running set with notice ids.
                LimitEventModel.Instance._duringEvents.TryAdd(eventData.id, eventData);
            }
            LimitEventModel.Instance.ResetAllList();
        }
    };
    
    /// <summary>
    /// Generic path: reads the notice's current state, stores the id in the matching dictionary and
    /// removes it from the other three. An id already in its target set is left untouched, old data
    /// included. With resetAllList true the display list is rebuilt at the end; InitEvents passes
    /// false to batch the rebuild.
    /// </summary>
    public void UpdateEvent(int id,bool resetAllList=true)
    {
        if(UpdateSpecial.TryGetValue(id,out var action))
        {
            action.Invoke(id);
            return;
        }
        var limitEventDao = Singleton<DaoManager>.Instance.GetDao(DBName.TimeLimitNoticeDB) as TimeLimitNoticeDao;
        if (limitEventDao == null) return;
        //只有新上线的活动可能小于零
        if (id <= 0)
        {
            for (int i = 0; i < _allLimitEvents.Count; i++)
            {
                if (_allLimitEvents[i].id == id)
                {
                    Logger.LogError(string.Format("limiteventmodel:限时事件更新了一个id为{0}的异常事件，事件名为：{1}", id, _allLimitEvents[i].name));
                }
            }
            // Non-positive ids are logged if they appear in the display list and dropped from the
            // running set, then still go through the normal query below.
            RemoveEvent(id);
        }
        limitEventDao.queryOneByTimeStamp(id, out var TLnoticeData, false);
        if (TLnoticeData != null)
        {
            // Ids 400 and 401 get jumpId -3 on every query, replacing what the dao returned.
            if (TLnoticeData.id == 400 || TLnoticeData.id == 401)
                TLnoticeData.jumpId = -3;

            if (TLnoticeData.state == EnumEventState.During)
            {
                if (!_duringEvents.ContainsKey(id))
                {
                    CatchZero(id);
                    _duringEvents.TryAdd(id, TLnoticeData);
                    // The scrolling announcement is posted only for events newly found running
                    // during a live update, not during the batched initial pass.
                    if (resetAllList)
                    {
                        TimeLimitNoticeMeta meta = Singleton<DaoManager>.Instance.Query(DBName.TimeLimitNoticeDB, TLnoticeData.id, true) as TimeLimitNoticeMeta;
                        string act = string.Format(LanguageManager.Get("ToolManager_10"), meta.Name);
                        Singleton<ChatModule>.Instance.AddHorseRaceLamp(ChatModel.EnumHorseRaceLampType.Act, act, EnumSceneType.Normal);
                    }

                    _nextEvents.TryRemove(id, out var _);
                    _closeEvents.TryRemove(id, out var _);
                    _unOpenEvents.TryRemove(id, out var _);
                }
            }
            else if (TLnoticeData.state == EnumEventState.Next)
            {
                if (!_nextEvents.ContainsKey(id))
                {
                    CatchZero(id);
                    _nextEvents.TryAdd(id, TLnoticeData);

                    _duringEvents.TryRemove(id, out var _);
                    _closeEvents.TryRemove(id, out var _);
                    _unOpenEvents.TryRemove(id, out var _);
                }
            }
            else if (TLnoticeData.state == EnumEventState.Close)
            {
                if (!_closeEvents.ContainsKey(id))
                {
                    CatchZero(id);
                    _closeEvents.TryAdd(id, TLnoticeData);

                    _duringEvents.TryRemove(id, out var _);
                    _nextEvents.TryRemove(id, out var _);
                    _unOpenEvents.TryRemove(id, out var _);

                }

            }
            else if (TLnoticeData.state == EnumEventState.UnOpen)
            {
                if (!_unOpenEvents.ContainsKey(id))
                {
                    CatchZero(id);
                    _unOpenEvents.TryAdd(id, TLnoticeData);

                    _duringEvents.TryRemove(id, out var _);
                    _nextEvents.TryRemove(id, out var _);
                    _closeEvents.TryRemove(id, out var _);
                }
            }
        }
        else
        {
            // No notice data means the event is not currently listed; it is removed from all four
            // sets, and the list is rebuilt even when resetAllList is false.
            _duringEvents.TryRemove(id, out var _);
            _nextEvents.TryRemove(id, out var _);
            _closeEvents.TryRemove(id, out var _);
            _unOpenEvents.TryRemove(id, out var _);
            ResetAllList();
        }
        if (resetAllList)
        {
            ResetAllList();
        }
    }

    /// <summary>
    /// 捕获0id
    /// </summary>
    private void CatchZero(int id)
    {
        // Only logs; the caller still stores the id.
        if (id == 0)
            Logger.LogError("限时事件更新了id为0的事件");
    }

    /// <summary>
    /// Rebuild order: all running entries, then upcoming entries whose showNext is set. If both are
    /// empty the list stays empty and closed events are not shown. Otherwise closed entries are
    /// appended and everything is sorted by sort, ascending. List.Sort is not stable, so entries
    /// with equal sort can swap between rebuilds.
    /// </summary>
    private void ResetAllList()
    {
        _allLimitEvents.Clear();

        foreach (var item in _duringEvents)
        {
            _allLimitEvents.Add(item.Value);
        }

        foreach (var item in _nextEvents)
        {
            if (item.Value.showNext)
            {
                _allLimitEvents.Add(item.Value);
            }
        }

        if (_allLimitEvents.Count == 0)
        {
            return;
        }

        foreach (var item in _closeEvents)
        {
            _allLimitEvents.Add(item.Value);
        }

        _allLimitEvents.Sort((LimitEventData a, LimitEventData b) =>
        {
            return a.sort.CompareTo(b.sort);
        });
    }

    /// <summary>
    /// Only closeTime is copied, and only for an id already in the running set; otherwise the call
    /// does nothing.
    /// </summary>
    public void UpdateEventByData(LimitEventData eventData)
    {
        if (_duringEvents.TryGetValue(eventData.id, out var limitEventData))
        {
            limitEventData.closeTime = eventData.closeTime;
        }
    }

    /// <summary>
    /// 掉落事件更新，事件间架到下个事件上后，下个事件可以刚到点
    /// 不需要等待服务器发送更新message就可以被转换掉
    /// </summary>
    public void UpdateNextEvents()
    {
        // Enumerating a ConcurrentDictionary while UpdateEvent moves entries out of it does not
        // throw, so ids can be transferred inside this loop.
        foreach (var item in _nextEvents)
        {
            if (item.Value.nextTime <= Singleton<TimeManager>.Instance.ServerTimeSecInt)
            {
                UpdateEvent(item.Key);
            }
        }
    }

    /// <summary>
    /// 没有上限条件的活动升级刷新
    /// </summary>
    private void OnLevelUp(PropertyData.Property _property)
    {
        // Re-checks each unopened event whose meta.Times is at or below the hero's level;
        // UpdateEvent decides the new state.
        int level = Singleton<HeroModel>.Instance.GetLevel();
        foreach (var item in _unOpenEvents)
        {
            TimeLimitNoticeMeta meta = item.Value.meta;
            if (meta.Times <= level)
            {
                UpdateEvent(item.Key);
            }
        }
    }

    /// <summary>
    /// boss 奖励刷新时限制
    /// </summary>
    private void OnMonsterSiegeRewardTimeChange(PropertyData.Property _property)
    {
        // Ids 100 and 300 are dropped from the upcoming set only when no boss reward times remain;
        // the display list is not rebuilt here, so they leave it at the next rebuild.
        if (Singleton<MonsterSiegeModel>.Instance.GetRemainRewardTimes(SiegeRewardType.Boss) > 0)
        {
            return;
        }

        _nextEvents.TryRemove(100, out var _);
        _nextEvents.TryRemove(300, out var _);
    }

    /// <summary>
    /// 血色城堡奖励刷新时限制
    /// </summary>
    public void OnBloodTowerRewardTimeChange()
    {
        SeasonStageMeta curStageMeta = Singleton<SeasonModel>.Instance.GetCurStageMeta();
        if (curStageMeta == null)
        {
            return;
        }
        DuplicateMeta bloodMeta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, curStageMeta.BloodDupId) as DuplicateMeta;
        if (bloodMeta == null)
        {
            return;
        }

        // Id 200 is dropped only when no rewards remain, e.g. max 3 and current 3 gives 0 and
        // removes it; as above, the list is not rebuilt here.
        int max = Singleton<DungeonModel>.Instance.GetMaxRewardCountById(bloodMeta.DuplicateId);
        int current = Singleton<DungeonModel>.Instance.GetMemberCount(bloodMeta.DuplicateId);
        if (max - current > 0)
        {
            return;
        }

        _nextEvents.TryRemove(200, out var _);
    }

    /// <summary>
    /// 日切刷新
    /// </summary>
    public void OnDayChange(object obj)
    {
        //重置记录的以最新的
        InitEvents();
        // Forces a fresh search so the cached tomorrow entry reflects the new day.
        TryGetOneTomorrow(true);
    }

    /// <summary>
    /// 新功能开放
    /// </summary>
    public void OnFunOpen(object obj)
    {
        // obj must be a boxed int function id; any other type throws on this cast.
        int FunID = (int)obj;
        foreach (var item in _unOpenEvents)
        {
            TimeLimitNoticeMeta meta = item.Value.meta;
            if (meta.Association == FunID)
            {
                UpdateEvent(item.Key, true);
            }
        }
    }

    /// <summary>
    /// 帮派皇宫时间刷新
    /// </summary>
    public void OnGuildChange(object obj)
    {
        // Only unopened events whose meta has IsGroup == 1 are re-checked when the guild is
        // deleted or its info changes.
        foreach (var item in _unOpenEvents)
        {
            TimeLimitNoticeMeta meta = item.Value.meta;
            if (meta.IsGroup == 1)
            {
                UpdateEvent(item.Key, true);
            }
        }
    }

    public bool GetIsLimitEventOpen(int id)
    {
        // True only for ids in the running set, which also holds territory ids added by the 11001
        // handler.
        return _duringEvents.ContainsKey(id);
    }

    private void OnTerriInfo(object obj)
    {
        // With at least one war territory, the 11001 handler rebuilds the sub-entries; with none,
        // they are removed directly.
        if (Singleton<TerritoryModel>.Instance.GetMyAllWarTerries().Count > 0)
            UpdateEvent(11001);
        else
        {
            RemoveTerriFightEvent();
        }
    }
    /// <summary>
    /// Removes every territory id of the current season from the running set; RemoveEvent rebuilds
    /// the list for each id that was present.
    /// </summary>
    public void RemoveTerriFightEvent()
    {
        int curSeason = Singleton<SeasonModel>.Instance.GetCurSeason();
        List<TerritoryMeta> allMeta =(Singleton<DaoManager>.Instance.GetDao(DBName.TerritoryDB) as TerritoryDao).QueryAllBySeason(curSeason);
        for (int index = 0; index < allMeta.Count; index++)
        {
            Singleton<LimitEventModel>.Instance.RemoveEvent(allMeta[index].TerritoryId);
        }
    }
    #endregion
}
/// <summary>
/// One entry in the event lists; the same instance sits in a state dictionary and the display list,
/// so changing a field shows in both.
/// </summary>
public class LimitEventData
{
    /// <summary>
    /// 活动id，为了兼容时间戳格式，不与表格id一致
    /// </summary>
    public int id;

    /// <summary>
    /// 活动名称
    /// </summary>
    public string name;

    /// <summary>
    /// 开始时间
    /// </summary>
    public int startTime;

    /// <summary>
    /// 结束时间
    /// </summary>
    public int closeTime;

    /// <summary>
    /// 距离下次活动时间
    /// </summary>
    public int nextTime;

    /// <summary>
    /// 跳转功能id
    /// </summary>
    public int jumpId;

    /// <summary>
    /// 公告表meta
    /// </summary>
    public TimeLimitNoticeMeta meta;

    /// <summary>
    /// When false, the entry stays in _nextEvents, where UpdateNextEvents still checks its
    /// nextTime, but ResetAllList leaves it out of the display list.
    /// </summary>
    public bool showNext = true;

    /// <summary>
    /// 活动状态
    /// </summary>
    public EnumEventState state;

    /// <summary>
    /// 排序
    /// </summary>
    public int sort;

    /// <summary>
    /// 显示时间
    /// </summary>
    public string showTime;

    /// <summary>
    /// 提前显示多少天，-1为不限制
    /// </summary>
    public int foreshowDay;
}

/// <summary>
/// Preview window for the upcoming season task, filled by the 900 handler: preStartTime is the
/// preview time and preEndTime is the task's start.
/// </summary>
public class SeasonTaskPreview
{
    public int preStartTime;

    public int preEndTime;

    public SeasonTaskMeta meta;

}
