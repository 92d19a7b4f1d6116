/*
 * Caches the current player's seasonal medal data and answers red-dot, level and attribute
 * questions from it. One half tracks achievement tasks: Init maps each configured achievement to
 * its task ids, and server pushes fill per-task states that GetAchievementLevel counts. The other
 * half tracks medal talent points: OnMedalDecorateData parses a hero property into the set of
 * active points and the used buff and relive counts, then recomputes the allowances from the
 * active current-season talents. After any update the model broadcasts a UI event and refreshes
 * its red types. Clear wipes all of this, including the one-shot guard of InitMedalDecorateData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetCmd;

public class SeasonMedalModel : Singleton<SeasonMedalModel>
{
    /// <summary>
    /// Achievement progress keyed by achievement id, as last sent by the server.
    /// </summary>
    private Dictionary<uint, uint> _allAchievementProgress = new Dictionary<uint, uint>();
    /// <summary>
    /// Client copies of task states keyed by task id; tasks the server never sent are absent and
    /// read as UnFinished.
    /// </summary>
    private Dictionary<uint, AchievementTaskData> _allTaskDatas = new Dictionary<uint, AchievementTaskData>();
    /// <summary>
    /// achievementId : [taskId]
    /// </summary>
    private Dictionary<int, HashSet<uint>> _achievementTaskIds = new Dictionary<int, HashSet<uint>>();
    /// <summary>
    /// Season ids recorded through AddReqedSeason; this class only stores and looks them up.
    /// </summary>
    private HashSet<int> _reqedSeasonId = new HashSet<int>();
    /// <summary>
    /// Talent point ids active according to the last parse of the medal decorate property.
    /// </summary>
    private HashSet<uint> _talentActiveIds = new HashSet<uint>();
    
    /// <summary>
    /// Consume item ids of current-season talents, passed to RedManager under UI_Medal_Talent.
    /// </summary>
    private HashSet<int> _talentRedItems = new HashSet<int>();
    
    
    private uint hasGetBuffCount;
    private uint buffCount;
    private uint hasReliveCount;
    private uint reliveCount;
    private uint resetCount;
    /// <summary>
    /// 已经领取的免费buff次数
    /// </summary>
    public uint HasGetBuffCount => hasGetBuffCount;
    /// <summary>
    /// 总共可以领取的免费buff次数
    /// </summary>
    public uint BuffCount => buffCount;
    /// <summary>
    /// 已经免费复活的次数
    /// </summary>
    public uint HasReliveCount => hasReliveCount;
    /// <summary>
    /// 免费复活的总次数
    /// </summary>
    public uint ReliveCount => reliveCount;
    public uint ResetCount => resetCount;

    public override void Dispose()
    {
    }

    /// <summary>
    /// Builds the achievement-to-task map before registering the red predicates that read it.
    /// </summary>
    public override void Init()
    {
        InitAchievementTaskIds();
        InitTalentRedItems();
        
        Singleton<RedManager>.Instance.AddRedPointFun(EnumRedType.UI_Medal_Talent, HasTalentRed, EnumFunctionId.Season);
        Singleton<RedManager>.Instance.AddRedPointFun(EnumRedType.UI_Medal_Success, HasAchievementRed, EnumFunctionId.Season);
        //赛季勋章红点
        Singleton<RedManager>.Instance.AddRedPointFun(EnumRedType.StarGlod, HasRed, EnumFunctionId.Season);
    }

    private void InitTalentRedItems()
    {
        List<IMeta> metas = Singleton<DaoManager>.Instance.QueryAll(DBName.TalentDB);
        int curSeasonId = Singleton<SeasonModel>.Instance.GetCurSeason();
        for (int i = 0; i < metas.Count; i++)
        {
            TalentMeta meta = metas[i] as TalentMeta;
            // The season is read once here, so only talents of the season current at Init are
            // collected.
            if (meta.SeasonId != curSeasonId)
                continue;
            if (!_talentRedItems.Contains(meta.Consume.itemId))
                _talentRedItems.Add(meta.Consume.itemId);
        }
        Singleton<RedManager>.Instance.AddRedTypeUpdateItemIds(EnumRedType.UI_Medal_Talent, _talentRedItems);
    }

    public bool HasRed()
    {
        return HasTalentRed() || HasAchievementRed();
    }

    public bool HasAchievementRed()
    {
        // An empty or null config list for the current season means no achievement red.
        List<AchievementMeta> metas = (Singleton<DaoManager>.Instance.GetDao(DBName.AchievementDB) as AchievementDao).QueryBySeasonId(Singleton<SeasonModel>.Instance.GetCurSeason());
        if (metas == null || metas.Count == 0)
            return false;
        for (int i = 0; i < metas.Count; i++)
        {
            AchievementMeta meta = metas[i];
            if (HasTaskRed((uint)meta.TaskId))
                return true;
        }
        return false;
    }

    public bool HasTalentRed()
    {
        // Unclaimed free buffs light the talent red even when no talent can be activated.
        if (GetRemainBuffCount() > 0)
            return true;
        List<IMeta> metas = Singleton<DaoManager>.Instance.QueryAll(DBName.TalentDB);
        int curSeasonId = Singleton<SeasonModel>.Instance.GetCurSeason();
        for (int i = 0; i < metas.Count; i++)
        {
            TalentMeta meta = metas[i] as TalentMeta;
            if (meta.SeasonId != curSeasonId)
                continue;
            if (IsTalentCanActive(meta))
                return true;
        }
        return false;
    }

    public void Clear()
    {
        _allAchievementProgress.Clear();
        _allTaskDatas.Clear();
        _achievementTaskIds.Clear();
        _reqedSeasonId.Clear();
        _talentActiveIds.Clear();
        hasGetBuffCount = 0;
        buffCount = 0;
        hasReliveCount = 0;
        reliveCount = 0;
        _talentRedItems.Clear();
        // Resetting the guard lets the next InitMedalDecorateData parse the property again.
        _inited = false;
        resetCount = 0;
    }

    /// <summary>
    /// 初始化成就Id，将成就Id和任务Id对应起来
    /// </summary>
    private void InitAchievementTaskIds()
    {
        List<IMeta> dbMetas = Singleton<DaoManager>.Instance.QueryAll(DBName.AchievementDB);
        for (int i = 0; i < dbMetas.Count; i++)
        {
            AchievementMeta meta = dbMetas[i] as AchievementMeta;
            if (!_achievementTaskIds.ContainsKey(meta.AchievementId))
            {
                _achievementTaskIds.Add(meta.AchievementId, new HashSet<uint>());
            }
            // The key ignores season, so one set gathers the task ids of every config row with
            // that AchievementId, across all seasons.
            _achievementTaskIds[meta.AchievementId].Add((uint)meta.TaskId);
        }
    }

    public string GetMedalIconUrl(string icon)
    {
        // For example icon "gold" gives "UI/SeasonMedal/gold.png".
        return $"UI/SeasonMedal/{icon}.png";
    }

    public string GetMedalFrameUrl(string icon)
    {
        return $"UI/SeasonMedal/{icon}.png";
    }

    /// <summary>
    /// Level is the number of tasks in Finished or Rewarded state, and finishTime is the latest of
    /// their times; with three tasks, two done at times 100 and 250, it returns 2 and 250.
    /// </summary>
    public int GetAchievementLevel(int achieveId, out uint finishTime)
    {
        // Rebuilds the map lazily after Clear has emptied it.
        if (_achievementTaskIds == null || _achievementTaskIds.Count == 0)
            InitAchievementTaskIds();
        // achieveId must be a configured AchievementId, since the dictionary indexer throws for an
        // unknown key.
        HashSet<uint> taskIds = _achievementTaskIds[achieveId];
        finishTime = 0;
        if (null == taskIds)
            return 0;
        int state = 0;
        foreach (uint taskId in taskIds)
        {
            AchievementTaskData taskData = GetTaskData(taskId);
            if (taskData != null)
            {
                if (taskData.State == AchievementTaskState.Finished || taskData.State == AchievementTaskState.Rewarded ) // 已完成
                {
                    state++;
                    if (taskData.FinishTime > finishTime)
                        finishTime = taskData.FinishTime;
                }
            }
        }
        return state;
    }

    public AchievementTaskData GetTaskData(uint taskId)
    {
        if (_allTaskDatas.ContainsKey(taskId))
            return _allTaskDatas[taskId];
        return null;
    }

    /// <summary>
    /// Keyed by achievement id; 0 when nothing has been received.
    /// </summary>
    public uint GetTaskProgress(uint achievementId)
    {
        if (_allAchievementProgress.ContainsKey(achievementId))
            return _allAchievementProgress[achievementId];
        return 0;
    }

    public AchievementTaskState GetTaskState(uint taskId)
    {
        AchievementTaskData data = GetTaskData(taskId);
        if (data == null)
            return AchievementTaskState.UnFinished;
        return data.State;
    }

    /// <summary>
    /// Overwrites entries for the achievements and tasks in the message but keeps entries it does
    /// not mention.
    /// </summary>
    public void OnAllAchievementData(AllAchievementData data)
    {
        for (int i = 0; i < data.AchievementList.Count; i++)
        {
            AchievementData achievementData = data.AchievementList[i];
            _allAchievementProgress[achievementData.AchievementId] = achievementData.Progress;
            for (int j = 0; j < achievementData.TaskList.Count; j++)
            {
                NetCmd.AchievementTaskData dataData = achievementData.TaskList[j];
                AchievementTaskData taskData = new AchievementTaskData()
                {
                    TaskId = dataData.TaskId,
                    Progress = achievementData.Progress,
                    State = (AchievementTaskState)dataData.State,
                    FinishTime = dataData.Time,
                    SeasonId = data.SeasonId,
                };
                _allTaskDatas[dataData.TaskId] = taskData;
            }
        }
        UIMgr.Instance.Broadcast(UIEventType.OnSeasonAchievementData);
        Singleton<RedManager>.Instance.UpdateRedType(EnumRedType.UI_Medal_Success);
        Singleton<RedManager>.Instance.UpdateRedType(EnumRedType.StarGlod);
    }

    public void OnAchievementTaskData(NetCmd.AchievementData data)
    {
        // Must run before the updates below so that a change in the finished-task count can be
        // detected.
        int before = GetAchievementLevel((int)data.AchievementId, out _);
        _allAchievementProgress[data.AchievementId] = data.Progress;
        for (int i = 0; i < data.TaskList.Count; i++)
        {
            NetCmd.AchievementTaskData dataData = data.TaskList[i];

            if (_allTaskDatas.ContainsKey(dataData.TaskId))
            {
                // Existing entries are changed in place, so anyone holding the object returned by
                // GetTaskData sees the new values.
                _allTaskDatas[dataData.TaskId].Progress = data.Progress;
                _allTaskDatas[dataData.TaskId].State = (AchievementTaskState)dataData.State;
                _allTaskDatas[dataData.TaskId].FinishTime = dataData.Time;
            }
            else
            {
                AchievementTaskData taskData = new AchievementTaskData()
                {
                    TaskId = dataData.TaskId,
                    Progress = data.Progress,
                    State = (AchievementTaskState)dataData.State,
                    FinishTime = dataData.Time,
                    SeasonId = (uint)Singleton<SeasonModel>.Instance.GetCurSeason(),
                };
                _allTaskDatas.Add(dataData.TaskId, taskData);
            }
        }
        int after = GetAchievementLevel((int)data.AchievementId, out _);
        // The count can only change through entries from TaskList, so when it differs TaskList has
        // at least one element for the lookup below.
        if (after != before)
        {
            // The config row is found by current season, achievement id and the first listed task
            // id; the tip shows its TaskName and the new count.
            long id = AchievementDao.ConvertId(Singleton<SeasonModel>.Instance.GetCurSeason(), (int)data.AchievementId, (int)data.TaskList[0].TaskId);
            AchievementMeta meta = Singleton<DaoManager>.Instance.Query(DBName.AchievementDB, id) as AchievementMeta;
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("SeasonMedal_22" , meta.TaskName , after));
        }
        
        UIMgr.Instance.Broadcast(UIEventType.OnSeasonAchievementData);
        Singleton<RedManager>.Instance.UpdateRedType(EnumRedType.UI_Medal_Success);
        Singleton<RedManager>.Instance.UpdateRedType(EnumRedType.StarGlod);
    }

    public bool IsReqedSeason(int seasonId)
    {
        return _reqedSeasonId.Contains(seasonId);
    }

    public void AddReqedSeason(int seasonId)
    {
        _reqedSeasonId.Add(seasonId);
    }

    /// <summary>
    /// Red only for a task of the current season that is Finished; Rewarded and missing tasks are
    /// not red.
    /// </summary>
    public bool HasTaskRed(uint taskId)
    {
        AchievementTaskData taskData = GetTaskData(taskId);
        if (taskData == null)
        {
            return false;
        }
        if (taskData.SeasonId != Singleton<SeasonModel>.Instance.GetCurSeason())
        {
            return false;
        }
        return taskData.State == AchievementTaskState.Finished;
    }

    public bool GetIsTalentActive(int id)
    {
        return _talentActiveIds != null && _talentActiveIds.Contains((uint) id);
    }

    /// <summary>
    /// Reads the medal decorate property from HeroModel, rebuilds the active set, then recomputes
    /// allowances and refreshes the talent and StarGlod reds.
    /// </summary>
    public void OnMedalDecorateData()
    {
        byte[] bytes = Singleton<HeroModel>.Instance.GetBytesValue(PropCode.Attr_MedalDecorateData);
        _talentActiveIds.Clear();
        // With empty bytes the active set ends up empty but the used buff, relive and reset counts
        // keep their previous values.
        if (bytes.Length != 0)
        {
            MedalDecorateAllData data = MedalDecorateAllData.Parser.ParseFrom(bytes);
            for (int i = 0; i < data.LearnStatusList.Count; i++)
            {
                uint point = data.LearnStatusList[i];
                _talentActiveIds.Add(point);
            }
            hasGetBuffCount = data.HasGetBuffCount;
            hasReliveCount = data.HasReliveCount;
            resetCount = data.ResetCount;
        }
        UpdateBuffAndReliveCount();
        UIMgr.Instance.Broadcast(UIEventType.OnSeasonMedalTalentData);
        Singleton<RedManager>.Instance.UpdateRedType(EnumRedType.UI_Medal_Talent);
        Singleton<RedManager>.Instance.UpdateRedType(EnumRedType.StarGlod);
    }

    /// <summary>
    /// Buff allowance is the global BaseNum plus one per active current-season AddBuffCount talent,
    /// and relive allowance is one per active FreeRelive talent; BaseNum 2 with one such talent
    /// gives buffCount 3.
    /// </summary>
    private void UpdateBuffAndReliveCount()
    {
        int seasonId = Singleton<SeasonModel>.Instance.GetCurSeason();
        List<IMeta> metas = Singleton<DaoManager>.Instance.QueryAll(DBName.TalentDB);
        MedalGlobalMeta global = MedalGlobalDao.GetGlobal();
        reliveCount = 0;
        buffCount = (uint) global.BaseNum;
        for (int i = 0; i < metas.Count; i++)
        {
            TalentMeta meta = metas[i] as TalentMeta;
            if (meta.SeasonId == seasonId && GetIsTalentActive(meta.PointId))
            {
                if (meta.TalentType == TalentType.FreeRelive)
                {
                    reliveCount++;
                }
                else if (meta.TalentType == TalentType.AddBuffCount)
                {
                    buffCount++;
                }
            }
        }
    }

    private bool _inited;
    public void InitMedalDecorateData()
    {
        // Parses only once until Clear resets the guard.
        if (_inited)
            return;
        _inited = true;
        OnMedalDecorateData();
    }

    /// <summary>
    /// 剩余可领取的免费buff收益次数
    /// </summary>
    public uint GetRemainBuffCount()
    {
        // Guards the unsigned subtraction; buffCount 3 with 5 already taken gives 0 instead of
        // wrapping.
        if (buffCount <= hasGetBuffCount)
            return 0;
        return buffCount - hasGetBuffCount;
    }

    public uint GetRemainReliveCount()
    {
        return reliveCount > hasReliveCount ? reliveCount - hasReliveCount : 0;
    }
    /// <summary>
    /// 获取当前赛季勋章属性
    /// </summary>
    /// <param name="attrNormal"></param>
    /// <param name="attrBuff"></param>
    public void GetAttrs(ref Dictionary<int, int> attrNormal, ref Dictionary<int, int> attrBuff)
    {
        int seasonId = Singleton<SeasonModel>.Instance.GetCurSeason();
        List<IMeta> metas = Singleton<DaoManager>.Instance.QueryAll(DBName.TalentDB);
        for (int i = 0; i < metas.Count; i++)
        {
            TalentMeta meta = metas[i] as TalentMeta;
            if (meta.SeasonId == seasonId && GetIsTalentActive(meta.PointId))
            {
                if (meta.TalentType == TalentType.FreeRelive)
                {
                    SetAttr(0, meta.SpecPro, attrNormal);
                }
                else if (meta.TalentType == TalentType.Normal)
                {
                    for (int j = 0; j < meta.AddPro.Count; j++)
                    {
                        SetAttr(meta.AddPro[j].id, meta.AddPro[j].value, attrNormal);
                    }
                }
                else if (meta.TalentType == TalentType.Buff)
                {
                    for (int j = 0; j < meta.AddPro.Count; j++)
                    {
                        SetAttr(meta.AddPro[j].id, meta.AddPro[j].value, attrBuff);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sums into an existing entry; id 5 holding 10 plus 3 becomes 13.
    /// </summary>
    private void SetAttr(int id, int value, Dictionary<int, int> dicAttr)
    {
        if (dicAttr.ContainsKey(id))
        {
            dicAttr[id] += value;
        }
        else
        {
            dicAttr.Add(id, value);
        }
    }

    /// <summary>
    /// Requires the hero level and the consume item count first. With preconditions, one active
    /// precondition point is enough; with none, the point itself must not be active yet.
    /// </summary>
    public bool IsTalentCanActive(TalentMeta meta)
    {
        if (Singleton<HeroModel>.Instance.GetLevel() < meta.NeedLevel)
        {
            return false;
        }
        if (!Singleton<ItemModel>.Instance.CheckItemCount(meta.Consume.itemId, meta.Consume.itemCount, false))
        {
            return false;
        }
        if (meta.Precondition.Count > 0)
        {
            for (int i = 0; i < meta.Precondition.Count; i++)
            {
                int pointId = meta.Precondition.ElementAt(i);
                if (GetIsTalentActive(pointId))
                {
                    return true;
                }
            }
        }
        return meta.Precondition.Count == 0 && !GetIsTalentActive(meta.PointId);
    }

    public int GetSeasonMedalBuffId()
    {
        // The buff comes from the BuffCombination row named by the global medal config.
        int combinationId = MedalGlobalDao.GetGlobal().BuffCombinationId;
        return (Singleton<DaoManager>.Instance.Query(DBName.BuffCombinationDB, combinationId) as BuffCombinationMeta).GetBuffIDInGuildChamber();
    }
    /// <summary>
    /// on Learn Sill Point
    /// </summary>
    /// <param name="pointId"></param>
    public void OnLearnSkillPoint(uint pointId)
    {
        TalentMeta meta = Singleton<DaoManager>.Instance.Query(DBName.TalentDB, (int) pointId) as TalentMeta;
        if (meta != null)
        {
            string tip = LanguageManager.GetFormat("SeasonMedal_21" , meta.TalentName);
            Singleton<ToolManager>.Instance.ShowLineTip(tip);
        } 
    }

    public bool IsActivedAnyTalent()
    {
        return _talentActiveIds.Count > 0;
    }
}
/// <summary>
/// Client-side view of one achievement task, filled from server messages.
/// </summary>
public class AchievementTaskData
{
    public uint TaskId;
    public uint Progress;
    public AchievementTaskState State;
    public uint FinishTime;
    public uint SeasonId;
}
