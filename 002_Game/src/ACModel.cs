/*
 * Tracks the player's area-conquest state for the season: per-target task info, found monsters,
 * monster refresh times and usable conquest items. Login data arrives through SetFindMonsters,
 * SetACTaskInfo and SetMonsterRefreshTime, while the query methods combine that state with
 * AreaConquerDB rows to compute reward states, progress percentages and red points. Init must run
 * first so that day, bag and season events keep the item cache, the season-monster filter and red
 * point 34 up to date. Monster refresh tips depend on a persisted ignore list, the current-season
 * monster set and timers in _waitForTips, and Clear resets all of these between sessions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HotUpdate;
using UnityEngine;

public class ACModel : Singleton<ACModel>
{
    /// <summary>
    /// Monster ids the server reports as found; entries are only ever added, apart from Clear.
    /// </summary>
    private HashSet<int> _findMonsterList = new HashSet<int>();
    /// <summary>
    /// Server task info keyed by target id; a missing entry reads as UnFinish with progress 0.
    /// </summary>
    private Dictionary<int, ACTaskInfo> _acTaskInfo = new Dictionary<int, ACTaskInfo>();
    private Dictionary<int, int> _monsterRefreshTime = new Dictionary<int, int>();
    /// <summary>
    /// Cache of MonsterRefDB lookups; only hits are stored, so a missing monster is queried again
    /// on every call.
    /// </summary>
    private Dictionary<int, MonsterRefMeta> _monsterRefMetas = new Dictionary<int, MonsterRefMeta>();

    /// <summary>
    /// Cached current season; 0 means not fetched yet, which makes SeasonId query SeasonModel.
    /// </summary>
    private int _seasonId;
    /// <summary>
    /// NPC code to FindBox target id, filled lazily by InitBoxNpc the first time it is needed.
    /// </summary>
    private Dictionary<string, int> _boxNpcs = new Dictionary<string, int>();

    private const int TreasureMapCount = 8;

    /// <summary>
    /// Single-entry cache for GetFinishedTaskCount; SetACTaskInfo resets _lastType to None so that
    /// the next call recounts.
    /// </summary>
    private int _lastChapterId;
    private ACTargetType _lastType;
    private int _finishedCount;

    /// <summary>
    /// Monster ids (as strings) the player has turned refresh tips off for, mirrored in save data
    /// joined by ';'.
    /// </summary>
    private HashSet<string> _ignoreList = new HashSet<string>();
    /// <summary>
    /// Pending one-minute-before-refresh tip timers keyed by monster id string; the key also blocks
    /// scheduling the same monster twice.
    /// </summary>
    private Dictionary<string, Timer> _waitForTips = new Dictionary<string, Timer>();

    private bool _waitForShowBoxReward = false;

    private const string _ignoreSaveKey = "AC_IGNORE_MONSTER"; 
    /// <summary>
    /// Set only by IsCare once the ignore list has been loaded from save data; until then several
    /// methods reload it.
    /// </summary>
    private bool _isInited = false;

    //所有可以被使用的ac道具
    private Dictionary<int, ACItemUse> _dicUseItem = new Dictionary<int, ACItemUse>();
    
    //当前Season的显示挂机怪
    private HashSet<string> _openSeasonMonsters = new HashSet<string>();

    public override void Dispose()
    {
    }

    public override void Init()
    {
        // These listeners keep the item cache, season data and red point in step with game events.
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnDayChange, OnDayChange);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnBagChange, OnBagChange);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnSeasonInfo, OnSeasonInfo);
        // Registers UpdateRedPoint as the check for red point 34 under the AC function.
        Singleton<RedManager>.Instance.AddRedPointFun(34, UpdateRedPoint, EnumFunctionId.AC);
    }

    private void OnSeasonInfo(object obj)
    {
        // The set is filled only once per session; Clear empties it so the next season info
        // rebuilds it.
        if (_openSeasonMonsters.Count > 0)
        {
            return;
        }

        int curSeason = Singleton<SeasonModel>.Instance.GetCurSeason();
        List<IMeta> list = Singleton<DaoManager>.Instance.QueryAll(DBName.AreaConquerDB);
        for (int i = 0; i < list.Count; ++i)
        {
            AreaConquerMeta meta = list[i] as AreaConquerMeta;
            // Monsters from both the current and the previous season count as open.
            if (meta.Season == curSeason || meta.Season == curSeason - 1)
            {
                if (meta.Group == (int)ACTargetType.KillAnonymousMonster)
                {
                    // For this group AimList holds a monster id string, matching the string keys
                    // used by IsSeasonIgnore.
                    _openSeasonMonsters.Add(meta.AimList);
                }
            }
        }
    }

    /// <summary>
    /// Resets all per-login state and stops pending tip timers; the box NPC map, MonsterRefMeta
    /// cache and _seasonId stay as they are.
    /// </summary>
    public void Clear()
    {
        _findMonsterList?.Clear();
        _monsterRefreshTime.Clear();
        _acTaskInfo.Clear();
        _lastChapterId = 0;
        _lastType = ACTargetType.None;
        _finishedCount = 0;
        _waitForShowBoxReward = false;
        _ignoreList.Clear();
        _isInited = false;
        _dicUseItem.Clear();
        StopAllTimer();
        _openSeasonMonsters.Clear();
    }

    /// <summary>
    /// A new day refreshes the cached season first, because InitUseItem filters rows by season.
    /// </summary>
    private void OnDayChange(object obj)
    {
        GetCurrentSeason();
        InitUseItem();
    }
    
    /// <summary>
    /// Held conquest items take priority over tasks: any cached item with a positive count lights
    /// the red point even with no task info loaded.
    /// </summary>
    private bool UpdateRedPoint()
    {
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.AC, false))
        {
            return false;
        }

        if (_dicUseItem.Count == 0)
        {
            InitUseItem();
        }

        if (_dicUseItem.Count > 0)
        {
            foreach (var acItemUse in _dicUseItem.Values)
            {
                if (acItemUse.haveNum > 0)
                {
                    return true;
                }
            }
        }

        if (_acTaskInfo.Count <= 0)
        {
            return false;
        }

        // Otherwise only claimable hangup rewards or held items of the current season count.
        return GetIsSeasonHasRed(SeasonId);
    }

    #region 查询相关

    /// <summary>
    /// Lazily fetches the season when the cache is still 0, so reading it can update _seasonId.
    /// </summary>
    public int SeasonId
    {
        get
        {
            if (_seasonId == 0)
            {
                return GetCurrentSeason();
            }

            return _seasonId;
        }
    }
    
    public int GetCurrentSeason()
    {
        _seasonId = Singleton<SeasonModel>.Instance.GetCurSeason();
        return _seasonId;
    }
    
    /// <summary>
    /// Returns every season row up to and including the current one, in table order.
    /// </summary>
    public List<SeasonMeta> GetUnlockedSeasons()
    {
        List<IMeta> datas = Singleton<DaoManager>.Instance.QueryAll(DBName.SeasonDB);
        List<SeasonMeta> list = new List<SeasonMeta>();
        for (int i = 0; i < datas.Count; i++)
        {
            SeasonMeta meta = datas[i] as SeasonMeta;
            if (meta.SeasonId <= SeasonId)
                list.Add(meta);
        }

        return list;
    }

    /// <summary>
    /// Upgrades UnFinish to OutDate when the row's season is past, or when its TimeLimit countdown
    /// has reached 0; other states pass through unchanged.
    /// </summary>
    public ACRewardState GetRewardState(AreaConquerMeta meta)
    {
        ACRewardState state = GetTargetState(meta.TargetId);
        if (state == ACRewardState.UnFinish)
        {
            //判断过期
            if (meta.Season < GetCurrentSeason())
            {
                state = ACRewardState.OutDate;
            }
            else if (!string.IsNullOrEmpty(meta.TimeLimit))
            {
                float time = Singleton<SeasonModel>.Instance.GetStateCountTime(meta.TimeLimit);
                if (time <= 0)
                {
                    state = ACRewardState.OutDate;
                }
            }
        }
        
        return state;
    }
    
    /// <summary>
    /// A found-back task counts as HasGet whatever its stored state; otherwise the raw server state
    /// is cast to the enum.
    /// </summary>
    public ACRewardState GetTargetState(int targetId)
    {
        //查询是否已领取
        if (_acTaskInfo.TryGetValue(targetId, out var info))
        {
            if (info.hadFindBack)
            {
                return ACRewardState.HasGet;
            }
            return (ACRewardState)(info.state);
        }

        return ACRewardState.UnFinish;
    }

    /// <summary>
    /// Counts targets of one group in a chapter whose state is CanGet or HasGet, reusing the last
    /// result while chapter and type are unchanged.
    /// </summary>
    public int GetFinishedTaskCount(int chapter, ACTargetType type)
    {
        if (chapter == _lastChapterId && type == _lastType)
            return _finishedCount;

        var list = (Singleton<DaoManager>.Instance.GetDao(DBName.AreaConquerDB) as AreaConquerDao)
            .QueryByChapter(chapter);
        int count = 0;

        foreach (var meta in list)
        {
            if (meta.Group == (int)type)
            {
                ACRewardState state = GetTargetState(meta.TargetId);
                if (state == ACRewardState.HasGet || state == ACRewardState.CanGet)
                    count++;
            }
        }

        _lastChapterId = chapter;
        _lastType = type;
        _finishedCount = count;

        return count;
    }
    
    public bool GetIsBoxUnlock(int targetId)
    {
        ACRewardState state = GetTargetState(targetId);
        return state == ACRewardState.CanGet || state == ACRewardState.HasGet;
    }

    /// <summary>
    /// Unlike GetChapterProgress, every row counts once here, with no StepRate or CountUnit
    /// weighting; e.g. 3 rows of the type with one claimable gives (1, 3).
    /// </summary>
    public (int, int) GetCollectedAndTotalNeed(int chapter, ACTargetType type)
    {
        var list = (Singleton<DaoManager>.Instance.GetDao(DBName.AreaConquerDB) as AreaConquerDao)
            .QueryByChapter(chapter);
        int curCount = 0;
        int needCount = 0;

        foreach (var meta in list)
        {
            if (meta.Group == (int)type)
            {
                needCount++;
                ACRewardState state = GetTargetState(meta.TargetId);
                if (state == ACRewardState.CanGet || state == ACRewardState.HasGet)
                {
                    curCount++;
                }
            }
        }

        return (curCount, needCount);
    }
    #endregion

    #region 登录数据

    /// <summary>
    /// An empty list is ignored when monsters are already known, so an empty login packet keeps the
    /// previous set.
    /// </summary>
    public void SetFindMonsters(List<int> monsters)
    {
        if (monsters.Count == 0 && _findMonsterList != null && _findMonsterList.Count > 0)
            return;
        for (int i = 0; i < monsters.Count; i++)
        {
            int monsterId = monsters[i];
            // Only monsters seen for the first time raise a refresh tip, and only if the player
            // still cares about them.
            if (!GetHasFindMonster(monsterId))
            {
                //记录提示
                if (IsCare(monsterId.ToString()))
                {
                    int time = GetMonsterRefreshTime(monsterId);
                    AddToRefreshTips(monsterId.ToString(), time);
                }
            }

            if (!_findMonsterList.Contains(monsterId))
            {
                _findMonsterList.Add(monsterId);
            }
        }
    }

    public bool GetHasFindMonster(int monsterId)
    {
        if (_findMonsterList == null)
            return false;
        return _findMonsterList.Contains(monsterId);
    }

    /// <summary>
    /// Stores server task info, keeps the derived caches in step and optionally shows a progress
    /// tip.
    /// </summary>
    public void SetACTaskInfo(int taskId, ACTaskInfo taskInfo, bool showTip)
    {
        bool isChange;
        
        //保证进度不会超出Step
        if(taskInfo.state == (int)ACRewardState.Finished || taskInfo.state == (int)ACRewardState.CanGet)
        {
            var meta = Singleton<DaoManager>.Instance.Query(DBName.AreaConquerDB, taskId, true) 
                as AreaConquerMeta;
            taskInfo.progress = meta.Step;
        }
        
        isChange = false;
        if (_acTaskInfo.ContainsKey(taskId))
        {
            // Only a progress change counts as a change; a state change with equal progress shows
            // no tip.
            isChange = _acTaskInfo[taskId].progress != taskInfo.progress;
            _acTaskInfo[taskId] = taskInfo;
        }
        else
        {
            isChange = true;
            _acTaskInfo.Add(taskId, taskInfo);
        }

        // Invalidates the GetFinishedTaskCount cache because a state may have changed.
        _lastType = ACTargetType.None;
        
        // When a box reward display is pending, the first FindBox target that turns claimable
        // shows its BasisReward items and clears the flag.
        if (_waitForShowBoxReward && taskInfo.state == (int)ACRewardState.CanGet)
        {
            var areaMeta = Singleton<DaoManager>.Instance.Query(DBName.AreaConquerDB, taskId, true)
            as AreaConquerMeta;
        
            if (areaMeta.Group == (int)ACTargetType.FindBox)
            {
                // BasisReward is a list whose items are split by ',' and whose id and count are
                // split by ':'.
                var list = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(areaMeta.BasisReward, ",", ":");
                Singleton<ToolManager>.Instance.ShowItemReward(list);
                SetWaitForBoxRewardShow(false);
            }
        }

        // A task that is no longer unfinished stops offering its item for use.
        if (taskInfo.state != (int)ACRewardState.UnFinish)
        {
            RemoveUseItem(taskId);
        }
        
        if (showTip && isChange)
        {
            TipsProgressChange(taskId, taskInfo.progress);
        }
    }

    /// <summary>
    /// Records the next refresh time and schedules a tip if the monster is found, not ignored by
    /// the player and open this season.
    /// </summary>
    public void SetMonsterRefreshTime(int monsterId, int time)
    {
        _monsterRefreshTime[monsterId] = time;

        // The ignore list is reloaded from save data on each call until IsCare marks it loaded.
        if (!_isInited)
        {
            UpdateIgnoreList();
        }
        
        // 是否口口值进行提示
        if (!_ignoreList.Contains(monsterId.ToString()) && 
            GetHasFindMonster(monsterId) &&
            !IsSeasonIgnore(monsterId.ToString()))
        {
            AddToRefreshTips(monsterId.ToString(), time);
        }
    }
    
    /// <summary>
    /// Only item, Treasure and Npc groups produce a tip; other groups, or an empty name or finish
    /// text, show nothing.
    /// </summary>
    private void TipsProgressChange(int taskId, int curProg)
    {
        var meta = Singleton<DaoManager>.Instance.Query(DBName.AreaConquerDB, taskId, true)
                as AreaConquerMeta;
        if (meta == null)
        {
            return;
        }
        string otherText = "";
        
        if (meta.Group == (int)ACTargetType.CollectItem)
        {
            // For CollectItem rows AimList is parsed as an item id and the item's name goes into
            // the tip.
            otherText = (Singleton<DaoManager>.Instance.Query(DBName.ItemDB, int.Parse(meta.AimList), true) as ItemMeta).Name;
        }
        else if(meta.Group == (int)ACTargetType.Treasure || meta.Group == (int)ACTargetType.Npc)
        {
            otherText = meta.Finishtext;
        }
        
        if (string.IsNullOrEmpty(otherText))
        {
            return;
        }
        
        Singleton<ToolManager>.Instance.ShowLineTip(  LanguageManager.GetFormat("AC_Text29", otherText, curProg, meta.Step));
    }

    /// <summary>
    /// Shows the refresh tip now if the refresh is at most 60 seconds away, otherwise schedules it
    /// for 60 seconds before the refresh time.
    /// </summary>
    public void AddToRefreshTips(string monsterId, int time)
    {
        // The countdown is clamped at 0, so a refresh time already in the past shows the tip at
        // once.
        int countDown = Mathf.Max(0, time - Singleton<TimeManager>.Instance.ServerTimeSecInt);

        if (countDown > 60)
        {
            if (_waitForTips.ContainsKey(monsterId))
            {
                return;//防止重复调用
            }
            
            // Example: a refresh 300 seconds ahead gives countDown 300 and a timer after 240
            // seconds, firing one minute before the refresh.
            var timer = Singleton<TimeManager>.Instance.DelayDoByTime(countDown - 60, () =>
            {
                ParamMonsterRefresh param = new ParamMonsterRefresh();
                param.monsterId = monsterId.ToString();
                param.refreshTime = time;
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TipsMonsterRefreshView, 0,false, param);
                // The timer removes its own entry after showing, so the same monster can be
                // scheduled again later.
                _waitForTips[monsterId].Stop();
                _waitForTips.Remove(monsterId);
            });
            
           _waitForTips.Add(monsterId, timer); 
        }
        else
        {
            ParamMonsterRefresh param = new ParamMonsterRefresh();
            param.monsterId = monsterId;
            param.refreshTime = time;
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.TipsMonsterRefreshView, 0,false, param);
        }
    }

    public int GetMonsterRefreshTime(int monsterId)
    {
        if (_monsterRefreshTime.TryGetValue(monsterId, out var time))
        {
            return time;
        }

        return 0;
    }

    /// <summary>
    /// Returns 0 for targets with no server info.
    /// </summary>
    public int GetProgress(int targetId)
    {
        var info = GetTaskInfo(targetId);
        if (info == null)
        {
            return 0;
        }

        return info.progress;
    }

    public ACTaskInfo GetTaskInfo(int targetId)
    {
        if (_acTaskInfo.TryGetValue(targetId, out ACTaskInfo info))
        {
            return info;
        }

        return null;
    }

    /// <summary>
    /// Returns weighted (current, total) progress for a chapter, leaving hangup rows out of both
    /// sums.
    /// </summary>
    public (int,int) GetChapterProgress(int chapter)
    {
        var list = (Singleton<DaoManager>.Instance.GetDao(DBName.AreaConquerDB) as AreaConquerDao)
            .QueryByChapter(chapter);
        int countAll = 0;
        int curCount = 0;

        foreach (var meta in list)
        {
            if (meta.Group == (int)ACTargetType.HangupExp || meta.Group == (int)ACTargetType.HangupKillCount)
            {
                //跳过挂机任务进度计算
                continue;
            }

            int prog = GetProgress(meta.TargetId);
            // Rows with a StepRate earn progress per step; e.g. StepRate 2, Step 5, progress 3
            // adds 10 to the total and 6 to the current count.
            if (meta.StepRate != 0)
            {
                countAll += meta.StepRate * meta.Step;
                curCount += meta.StepRate * prog;
            }
            else
            {
                // Rows without a StepRate are all or nothing; e.g. CountUnit 4 adds 4 to the total
                // and 4 to the current count only when progress equals Step.
                countAll += meta.CountUnit;
                if (prog == meta.Step)
                    curCount += meta.CountUnit;
            }
        }

        return (curCount, countAll);
    }

    /// <summary>
    /// Formats chapter progress to one decimal place; e.g. 6 of 16 gives 37.5, shown as "37.5%".
    /// </summary>
    public string GetChapterProgressPercent(int chapter)
    {
        var progress = GetChapterProgress(chapter);
        int curCount = progress.Item1;
        int countAll = progress.Item2;

        return Math.Round(Convert.ToDouble(curCount) / Convert.ToDouble(countAll) * 100, 1).ToString("F1") + "%";
    }

    /// <summary>
    /// Sums the weighted progress of every chapter in the season before dividing, so larger
    /// chapters weigh more than smaller ones.
    /// </summary>
    public string GetSeasonProgressPercent(int seasonId)
    {
        var list = (Singleton<DaoManager>.Instance.GetDao(DBName.AreaConquerChapterDB) as AreaConquerChapterDao)
            .QueryBySeason(seasonId);
        int allNum = 0;
        int curNum = 0;
        foreach (var meta in list)
        {
            var progress = GetChapterProgress(meta.ChapterId);
            int curCount = progress.Item1;
            int countAll = progress.Item2;
            allNum += countAll;
            curNum += curCount;
        }

        return Math.Round(Convert.ToDouble(curNum) / Convert.ToDouble(allNum) * 100, 1).ToString("F1") + "%";
    }

    public MonsterRefMeta GetMonsterRefMetaByMonsterId(int monsterId)
    {
        if (_monsterRefMetas.TryGetValue(monsterId, out MonsterRefMeta meta))
        {
            return meta;
        }

        var dao = Singleton<DaoManager>.Instance.GetDao(DBName.MonsterRefDB) as MonsterRefDao;
        MonsterRefMeta mmeta = dao.QueryByMonsterId(monsterId.ToString());

        if (mmeta != null)
        {
            _monsterRefMetas.Add(monsterId, mmeta);
            return mmeta;
        }

        return null;
    }

    /// <summary>
    /// The season has a red point if any of its hangup targets is claimable, or if any cached item
    /// of that season is held.
    /// </summary>
    public bool GetIsSeasonHasRed(int season)
    { 
        var list = Singleton<DaoManager>.Instance.QueryAll(DBName.AreaConquerDB);
        foreach (var item in list)
        {
            var meta = item as AreaConquerMeta;
            if(meta.Season != season)continue;
             
            if (meta.Group == (int)ACTargetType.HangupExp || meta.Group == (int)ACTargetType.HangupKillCount)
            {
                if (GetTargetState(meta.TargetId) == ACRewardState.CanGet)
                {
                    return true;
                }
            }
        }

        foreach (ACItemUse value in _dicUseItem.Values)
        {
            if (value.seasonId == season && value.haveNum > 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Red for a chapter comes from claimable hangup rewards or held items of that chapter; the
    /// season argument is not used to filter items.
    /// </summary>
    public bool GetIsChapterHasRed(int season, int chapter)
    {
        if (GetIsChapterHasRewardRed(season, chapter)) return true;

        foreach (ACItemUse value in _dicUseItem.Values)
        {
            if (value.chapterId == chapter && value.haveNum > 0)
            {
                return true;
            }
        }

        return false;
    }


    public bool GetIsChapterHasRewardRed(int season, int chapter)
    {
        var list = (Singleton<DaoManager>.Instance.GetDao(DBName.AreaConquerDB) as AreaConquerDao)
            .QueryByChapter(chapter);
        foreach (var meta in list)
        {
            if (meta.Group == (int)ACTargetType.HangupKillCount || meta.Group == (int)ACTargetType.HangupExp)
            {
                if (GetTargetState(meta.TargetId) == ACRewardState.CanGet)
                {
                    return true;
                }
            }
        }

        return false;
    }
    
    /// <summary>
    /// Rebuilds the map from every FindBox row with an NPC code; TryAdd keeps the first target when
    /// several rows share a code.
    /// </summary>
    private void InitBoxNpc()
    {
        _boxNpcs.Clear();
        var arr = Singleton<DaoManager>.Instance.QueryAll(DBName.AreaConquerDB);
        foreach (var item in arr)
        {
            var meta = item as AreaConquerMeta;
            if (meta.Group == (int)ACTargetType.FindBox && !string.IsNullOrEmpty(meta.NpcCode))
            {
                _boxNpcs.TryAdd(meta.NpcCode, meta.TargetId);
            }
        }
    }

    public bool GetIsAcBoxNpc(string npcCode)
    {
        if (_boxNpcs.Count <= 0)
        {
            InitBoxNpc();
        }

        return _boxNpcs.ContainsKey(npcCode);
    }

    /// <summary>
    /// Returns 0 for codes that are not box NPCs, which GetIsNpcCanBeSee treats as not visible.
    /// </summary>
    public int GetTargetIdByNpcCode(string npcCode)
    {
        if (_boxNpcs.Count <= 0)
        {
            InitBoxNpc();
        }

        if(!_boxNpcs.ContainsKey(npcCode))
            return 0;
        
        return _boxNpcs[npcCode];
    }

    /// <summary>
    /// A box NPC is shown only when its chapter has at least 8 treasure maps collected and the box
    /// has not been claimed yet.
    /// </summary>
    public bool GetIsNpcCanBeSee(string npcCode)
    {
        int targetId = GetTargetIdByNpcCode(npcCode);
        if (targetId == 0)
        {
            return false;
        }
        var meta = Singleton<DaoManager>.Instance.Query(DBName.AreaConquerDB, targetId, true) as AreaConquerMeta;
        
        //当前章节完成8张藏宝图才能开始
        int prog = GetFinishedTaskCount(meta.Chapter, ACTargetType.CollectTreasureMap);
        //判断箱子状态
        ACRewardState state = GetTargetState(meta.TargetId);
        return prog >= TreasureMapCount && state != ACRewardState.HasGet;
    }
    
    /// <summary>
    /// The total sums over every row in the chapter, hangup rows included, while the current count
    /// takes only the chosen category, so the result is that category's share of the whole chapter.
    /// </summary>
    public string GetChapterTypeProgress(int chapter, ProgressType type)
    {
        var list = (Singleton<DaoManager>.Instance.GetDao(DBName.AreaConquerDB) as AreaConquerDao)
            .QueryByChapter(chapter);
        int countAll = 0;
        int curCount = 0;

        foreach (var meta in list)
        {
            //计数
            if (meta.StepRate > 0)
            {
                countAll += meta.StepRate * meta.Step;
            }
            else
            {
                countAll += meta.CountUnit;
            }
            
            switch (type)
            {
                case ProgressType.Treasure:
                    if (meta.Group == (int)ACTargetType.CollectTreasureMap ||
                        meta.Group == (int)ACTargetType.CollectHiddenMap ||
                        meta.Group == (int)ACTargetType.FindBox ||
                        meta.Group == (int)ACTargetType.Treasure)
                    {
                        int prog = GetProgress(meta.TargetId);
                        if (meta.StepRate > 0)
                        {
                            curCount += meta.StepRate * prog;
                        }
                        else if (prog == meta.Step)
                        {
                            curCount += meta.CountUnit;
                        }
                    }

                    break;
                case ProgressType.Item:
                    if (meta.Group == (int)ACTargetType.CollectItem)
                    {
                        int prog = GetProgress(meta.TargetId);
                        if (meta.StepRate > 0)
                        {
                            curCount += meta.StepRate * prog;
                        }
                        else if (prog == meta.Step)
                        {
                            curCount += meta.CountUnit;
                        }
                    }

                    break;
                case ProgressType.KillMonster:
                    if (meta.Group == (int)ACTargetType.KillAnonymousMonster)
                    {
                        int prog = GetProgress(meta.TargetId);
                        if (meta.StepRate > 0)
                        {
                            curCount += meta.StepRate * prog;
                        }
                        else if (prog == meta.Step)
                        {
                            curCount += meta.CountUnit;
                        }
                    }

                    break;
            }
        }

        return Math.Round(Convert.ToDouble(curCount) / Convert.ToDouble(countAll) * 100, 1).ToString("F1") + "%";
    }

    public void SetWaitForBoxRewardShow(bool isWait)
    {
        _waitForShowBoxReward = isWait;
    }
    
    /// <summary>
    /// Updates the persisted ignore list, reloads it, tells UI to refresh, then schedules or
    /// cancels the monster's tip to match.
    /// </summary>
    public void SetMonsterCare(string id, bool isCare)
    {
        if (!_isInited)
        {
            UpdateIgnoreList();
        }
        if (!isCare)
        {
            if (!_ignoreList.Contains(id))
            {
                _ignoreList.Add(id);
                string str = string.Join(";", _ignoreList);
                Singleton<GameModule>.Instance.SetSaveData(SelfSaveDataType.ACMonsterRefreshIgnore, str);
            }
        }
        else
        {
            if (_ignoreList.Contains(id))
            {
                _ignoreList.Remove(id);
                // When the last id is removed an empty string is saved; UpdateIgnoreList then
                // leaves the in-memory set, already empty, as it is.
                string str = "";
                if (_ignoreList.Count > 0)
                {
                    str = string.Join(";", _ignoreList);
                }
                Singleton<GameModule>.Instance.SetSaveData(SelfSaveDataType.ACMonsterRefreshIgnore, str);
            }
        }

        UpdateIgnoreList();
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.AcMonsterRefresh, null);

        if (isCare)
        {
           // The id string must parse as an int here, since refresh times are keyed by monster id.
           int time = GetMonsterRefreshTime(int.Parse(id));
           AddToRefreshTips(id, time);
        }
        else
        {
            if (_waitForTips.TryGetValue(id, out var timer))
            {
                timer.Stop();
                _waitForTips.Remove(id);
            }
        }
    }

    /// <summary>
    /// With no season monster set loaded, no monster is filtered out by season.
    /// </summary>
    private bool IsSeasonIgnore(string monsterId)
    {
        if (_openSeasonMonsters.Count > 0 && !_openSeasonMonsters.Contains(monsterId))
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// A monster is cared for unless season-filtered or in the ignore list; the first call with an
    /// empty list loads save data and marks the model as loaded.
    /// </summary>
    public bool IsCare(string id)
    {
        if(IsSeasonIgnore(id))return false;

        if (_ignoreList.Count > 0)
        {
            return !_ignoreList.Contains(id);
        }
        
        if (!_isInited)
        {
            UpdateIgnoreList();
            _isInited = true;
            return !_ignoreList.Contains(id);
        }

        return true;
    }

    /// <summary>
    /// An empty or missing save string leaves the current set in place rather than clearing it.
    /// </summary>
    public void UpdateIgnoreList()
    {
        var str = Singleton<GameModule>.Instance.GetSaveDataByType(SelfSaveDataType.ACMonsterRefreshIgnore);
        if (!string.IsNullOrEmpty(str))
        {
            _ignoreList = new HashSet<string>(str.Split(";"));
        }
    }

    private void StopAllTimer()
    {
        foreach (var pair in _waitForTips)
        {
            pair.Value.Stop();
        }
        _waitForTips.Clear();
    }
    
    #endregion
    
    #region AC道具使用

    /// <summary>
    /// Rebuilds the usable-item cache from rows up to the current season whose tasks are not yet
    /// done, keyed by the item id in AimList.
    /// </summary>
    private void InitUseItem()
    {
        if (_dicUseItem == null)
        {
            _dicUseItem = new Dictionary<int, ACItemUse>();   
        }
        else
        {
            _dicUseItem.Clear();
        }
        
        //使用ac表的道具
        List<IMeta> areas = Singleton<DaoManager>.Instance.QueryAll(DBName.AreaConquerDB);
        int curSeason = GetCurrentSeason();
        for (int i = 0; i < areas.Count; i++)
        {
            var areaMeta = areas[i] as AreaConquerMeta;

            if (areaMeta.Season > curSeason)
            {
                continue;
            }

            ACTaskInfo info = GetTaskInfo(areaMeta.TargetId);
            //未完成的任务
            if (info != null && (info.state != 0 || info.progress >= areaMeta.Step))
            {
                continue;
            }

            if (areaMeta.Group == 1 || areaMeta.Group == 2 || areaMeta.Group == 3)
            {
                int itemId = int.Parse(areaMeta.AimList); 
                ACItemUse item = new ACItemUse();
                item.taskId = areaMeta.TargetId;
                item.chapterId = areaMeta.Chapter;
                item.haveNum = (int)Singleton<ItemModel>.Instance.GetItemCount(itemId);
                item.seasonId = areaMeta.Season;
                // Each item id may appear in at most one qualifying row, because Dictionary.Add
                // throws on a duplicate key.
                _dicUseItem.Add(itemId, item);
            }
        }
    }

    /// <summary>
    /// Removes at most one entry; the return right after Remove stops enumerating the dictionary it
    /// just changed.
    /// </summary>
    private void RemoveUseItem(int taskId)
    {
        if (_dicUseItem.Count == 0)
            InitUseItem();

        foreach (var kv in _dicUseItem)
        {
            var item = kv.Value;
            if (item.taskId == taskId)
            {
                _dicUseItem.Remove(kv.Key);
                return;
            }
        }
    }

    /// <summary>
    /// An empty cache is rebuilt first, so after every task is done this re-queries the table on
    /// each call.
    /// </summary>
    public bool CheckAcItemUse(int itemId)
    {
        if (_dicUseItem.Count == 0)
            InitUseItem();

        return _dicUseItem.ContainsKey(itemId);
    }

    /// <summary>
    /// Expects the changed item ids as a HashSet&lt;int&gt;; only ids in the usable-item cache get
    /// their counts refreshed.
    /// </summary>
    private void OnBagChange(object obj)
    {
        if (obj == null)
        {
            return;
        }

        bool isRedChange = false;
        bool isChange = false;
        
        //更新item数量
        HashSet<int> itemIds = obj as HashSet<int>;
        for (int i = 0; i < itemIds.Count; ++i)
        {
            int itemId = itemIds.ElementAt(i);
            if (CheckAcItemUse(itemId))
            {
                int cnt = (int)Singleton<ItemModel>.Instance.GetItemCount(itemId);
                _dicUseItem[itemId].haveNum = cnt;
                if (cnt > 0)
                {
                    isRedChange = true; 
                }

                isChange = true;
            }
        }
        
        // The red point is recalculated only when some tracked item is now held; UI listeners are
        // notified whenever any tracked count was written.
        if (isRedChange)
        {
            Singleton<RedManager>.Instance.UpdateRedType(34);
        }

        if (isChange)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.UpDateAcInfo, null);
        }
    }

    public int GetAcItemNum(int itemId)
    {
        if (_dicUseItem.Count == 0)
        {
            InitUseItem();
        }

        if (_dicUseItem.ContainsKey(itemId))
        {
            return _dicUseItem[itemId].haveNum;
        }

        return 0;
    }
    
    public void SetCurChaper(int charpterIdx)
    {
        Singleton<ClientDataManager>.Instance.SetInt("CurSelectChapter", charpterIdx);
    }

    public int GetCurChaper()
    {
        return Singleton<ClientDataManager>.Instance.GetInt("CurSelectChapter", 0);
    }

    public void SetCurSelectSeason(int seasonIndx)
    {
        Singleton<ClientDataManager>.Instance.SetInt("CurSelectSeason", seasonIndx);
    }
    
    /// <summary>
    /// With nothing saved, defaults to the current season minus one.
    /// </summary>
    public int GetCurSelectSeason()
    {
        return Singleton<ClientDataManager>.Instance.GetInt("CurSelectSeason", GetCurrentSeason() - 1);
    }
    
    #endregion
}
