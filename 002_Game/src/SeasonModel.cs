/*
 * Holds the client-side state of the current season: its id, stage, begin times, cross-server
 * match preview, shop purchase counts, season task states and military rank data. SetSeaonInfo
 * fills the season id, stage and begin times from the server, and on the first call it also loads
 * the next-season preview. Most getters then look up config rows by the current season or stage
 * through DaoManager, so they return null, -1 or 0 until that first call. Clear resets the cached
 * values so that the next SetSeaonInfo counts as a first call. Init registers the two red-point
 * callbacks with RedManager.
 */
using System.Collections.Generic;
using System.Linq;
using Module.Guild;

/// <summary>
/// 赛季活动数据
/// </summary>
public class SeasonModel : Singleton<SeasonModel>
{
    /// <summary>
    /// 当前赛季ID
    /// </summary>
    private int _curSeasonId = -1;
    
    /// <summary>
    /// 赛季开始时间戳
    /// </summary>
    private uint _seasonBeginTime;
    
    /// <summary>
    /// 新赛季开始时间戳
    /// </summary>
    private int _nextBegainTime;
    
    /// <summary>
    /// 当前阶段ID
    /// </summary>
    private int _curStage = -1;

    /// <summary>
    /// 开启红点
    /// </summary>
    private bool _isNeedRemind;

    /// <summary>
    /// 跨服匹配的服务器配置
    /// </summary>
    private List<string> _nextMatchServers = new List<string>();

    /// <summary>
    /// Date string for the next-season notice. It is set only by InitNewSeasonPreview and read by
    /// IsMatch.
    /// </summary>
    private string _nextNoticeTime = string.Empty;

    /// <summary>
    /// 上一次结算阶段数据
    /// </summary>
    int _lastJiesuanStage = -1;

    /// <summary>
    /// 购物信息
    /// </summary>
    private List<ShopBuyInfo> _buyInfos = new List<ShopBuyInfo>();

    /// <summary>
    /// 赛季任务完成状态
    /// </summary>
    private Dictionary<int, EnumSeasonTaskState> _seasonTaskState = new Dictionary<int, EnumSeasonTaskState>();
    
    /// <summary>
    /// 赛季任务关闭时间字段
    /// </summary>
    private Dictionary<int, int> _seasonTaskCloseTime = new Dictionary<int, int>();

    /// <summary>
    /// 军衔每日奖励领取情况
    /// </summary>
    private int _militaryDailyFlag = -1;

    /// <summary>
    /// 最大经验多余
    /// </summary>
    public bool HasRemindExpFull { get; set; }

    /// <summary>
    /// 合服的服数量
    /// </summary>
    public uint MerServerCount { get; set; }

    /// <summary>
    /// 军团经验
    /// </summary>
    public int MilitaryAddExp { get; private set; }

    /// <summary>
    /// 低于军团经验
    /// </summary>
    public int MilitarySubExpMin { get; private set; }

    /// <summary>
    /// 传送点经验
    /// </summary>
    public int MilitaryAddTerExp { get; private set; }

    /// <summary>
    /// 野外据点经验
    /// </summary>
    public int MilitaryAddWildExp { get; private set; }

    /// <summary>
    /// 最大经验
    /// </summary>
    public int MilitaryAddExpMax { get; private set; }

    /// <summary>
    /// 传送点最大军团经验
    /// </summary>
    public int MilitaryAddTerExpMax { get; private set; }

    /// <summary>
    /// 野外据点最大经验
    /// </summary>
    public int MilitaryAddWildExpMax { get; private set; }

    /// <summary>
    /// 赛季开服开始时间
    /// </summary>
    private uint _seasonBrawlBeginTime;

    /// <summary>
    /// 赛季开服开始时间
    /// </summary>
    public uint SeasonBrawlBeginTime { get { return _seasonBrawlBeginTime; } }

    public override void Dispose()
    {
    }

    public override void Init()
    {
        // The season-wide red point combines the medal red point with the military one, and the
        // military red point is registered on its own as well.
        Singleton<RedManager>.Instance.AddRedPointFun(EnumRedType.SeasonMilitaryReward, HasRed, EnumFunctionId.Season);
        Singleton<RedManager>.Instance.AddRedPointFun(EnumRedType.Militaryadd, UpdateRedPoint, EnumFunctionId.Season);
    }
    /// <summary>
    /// 军衔红点
    /// </summary>
    /// <returns></returns>
    private bool UpdateRedPoint()
    {
        //每日军衔经验奖励
        if (CanGetMilitaryDailyReward())
        {
            // A claimable daily reward lights the point only when the MilitaryRank function is
            // open; otherwise the point stays off, whatever _isNeedRemind holds.
            if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.MilitaryRank)) return false;
            return true;
        }
        // With no daily reward to claim, the point follows the flag set through SetRemindState.
        return _isNeedRemind;
    }
    /// <summary>
    /// 赛季红点
    /// </summary>
    /// <returns></returns>
    private bool HasRed()
    {
        return Singleton<SeasonMedalModel>.Instance.HasRed() || UpdateRedPoint();
    }

    /// <summary>
    /// 清数据
    /// </summary>
    public void Clear()
    {
        // Setting the season id back to -1 makes the next SetSeaonInfo treat its data as a first
        // load, so the preview is built again.
        _curSeasonId = -1;
        _curStage = -1;
        _nextMatchServers.Clear();

        _lastJiesuanStage = -1;
        SetRemindState(false);

        _buyInfos.Clear();
        // The value -1 matches neither 0 nor any server flag, so CanGetMilitaryDailyReward stays
        // false until SetMilitaryDailyRewardFlag is called.
        _militaryDailyFlag = -1;
        _seasonTaskState.Clear();
        _seasonTaskCloseTime.Clear();
        HasRemindExpFull = false;
        _nextNoticeTime = string.Empty;
        _seasonBrawlBeginTime = 0;
    }

    public void SetRemindState(bool isRemind)
    {
        _isNeedRemind = isRemind;
    }

    /// <summary>
    /// 最后一次领取阶段奖励
    /// </summary>
    /// <returns></returns>
    public int GetLastJiesuanStage()
    {
        // Once a stage has been found it is returned without querying config again. If no stage in
        // the season has a reward, the field stays -1 and the scan runs again on every call.
        if (_lastJiesuanStage != -1)
            return _lastJiesuanStage;

        SeasonStageDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.SeasonStageDB) as SeasonStageDao;
        int seasonId = GetCurSeason();
        List<SeasonStageMeta> lst = dao.QueryAllBySeason(seasonId);
        // The loop keeps overwriting the cache, so the result is the last reward stage in the
        // order QueryAllBySeason returns. For example, rewards on stages 2 and 4 give 4.
        foreach (SeasonStageMeta meta in lst)
        {
            if (meta.RewardId != 0)
            {
                _lastJiesuanStage = meta.SeasonstageId;
            }
        }

        return _lastJiesuanStage;
    }

    public bool GetIsLastJiesuanStage(int stageId)
    {
        return GetLastJiesuanStage() == stageId;
    }

    /// <summary>
    /// 赛季信息
    /// </summary>
    /// <param name="proto"></param>
    public void SetSeaonInfo(NetCmd.SeasonInfo proto)
    {
        // The first call is detected by the -1 left by construction or by Clear. A change of
        // season counts as new only when this is not the first call.
        bool isFirst = _curSeasonId == -1;
        bool isNewSeason = !isFirst && _curSeasonId != proto.SeasonId;
        _curSeasonId = (int)proto.SeasonId;
        _curStage = (int)proto.SeasonStageId;
        _seasonBeginTime = proto.BeginTime;
        if (isNewSeason)
        {
            // Both caches are built from the previous season's config and begin time, so a new
            // season invalidates them.
            _lastJiesuanStage = -1;
            _seasonTaskCloseTime.Clear();
        }
        _seasonBrawlBeginTime = proto.BrawlBeginTime;
        // A brawl start that is earlier than the season start is discarded as 0. For example,
        // begin 1000 with brawl 900 stores 0, while brawl 1200 is kept.
        if (_seasonBrawlBeginTime != 0 && _seasonBrawlBeginTime < _seasonBeginTime)
        {
            _seasonBrawlBeginTime = 0;
        }
        // The season config is initialised before the preview and the broadcast, which both read
        // it.
        Singleton<DaoManager>.Instance.InitSeasonDB();
        if (isFirst)
            InitNewSeasonPreview();

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnSeasonInfo);
        // The stage check receives both flags, so it can tell an initial load apart from a switch
        // to a new season.
        Singleton<SeasonModule>.Instance.CheckNewSeasonStage(isFirst, isNewSeason);
    }

    /// <summary>
    /// 获取赛季开始时间戳
    /// </summary>
    public uint GetSeaonBeginTime()
    {
        return _seasonBeginTime;
    }

    /// <summary>
    /// 获取新赛季开始时间戳
    /// </summary>
    public int GetNextSeaonBeginTime()
    {
        return _nextBegainTime;
    }

    /// <summary>
    /// 获取下个赛季匹配的服务器
    /// </summary>
    /// <returns></returns>
    public List<string> GetNextSeaonMatchServer()
    {
        return _nextMatchServers;
    }

    #region 阵营战积分数据
    /// <summary>
    /// 公会赛季积分
    /// </summary>
    /// <returns></returns>
    public long GetGuildSeasonScore()
    {
        return Singleton<GuildModel>.Instance.GetGuildSeasonScore();
    }

    /// <summary>
    /// 个人贡献
    /// </summary>
    public long GetMyGuildContribute()
    {
        return Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_GuildMoney);
    }

    /// <summary>
    /// 个人贡献
    /// </summary>
    public long GetMyHisContribute()
    {
        GuildMemberData member = Singleton<GuildModel>.Instance.GetMyInfo();
        // Returns 0 when the player has no guild member record.
        if (member == null) return 0;
        return member.SeasonScore;
    }

    /// <summary>
    /// 当前阵法探索的分组Id
    /// </summary>
    /// <returns></returns>
    public int GetZCMGroupId()
    {
        // Falls back to group 0 when there is no current stage or its config row is missing.
        int groupId = 0;
        SeasonStageMeta stageMeta = GetCurStageMeta();
        if (stageMeta != null)
        {
            groupId = stageMeta.ZCMGroupId;
        }
        return groupId;
    }
    #endregion

    /// <summary>
    /// 个人赛积分
    /// </summary>
    /// <returns></returns>
    public long GetPVPScore()
    {
        return Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_SeasonPvpScore);
    }

    /// <summary>
    /// 个人赛历史积分
    /// </summary>
    /// <returns></returns>
    public long GetPVPHisScore()
    {
        return Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_SeasonPvpScoreTop);
    }

    /// <summary>
    /// pve分数
    /// </summary>
    /// <returns></returns>
    public long GetPVEScore()
    {
        return Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_SeasonPveScore);
    }

    public long GetPVEHisScore()
    {
        return Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_SeasonPveScoreTop);
    }

    /// <summary>
    /// 当前赛季ID
    /// </summary>
    /// <returns></returns>
    public int GetCurSeason()
    {
        return _curSeasonId;
    }

    /// <summary>
    /// 当前赛季Meta
    /// </summary>
    /// <returns></returns>
    public SeasonMeta GetCurSeasonMeta()
    {
        int id = GetCurSeason();
        // A season id of -1 means no season info has arrived yet, so no query is made.
        if (id == -1)
            return null;

        return Singleton<DaoManager>.Instance.Query(DBName.SeasonDB, id) as SeasonMeta;
    }

    /// <summary>
    /// 当前赛季阶段
    /// </summary>
    /// <returns></returns>
    public int GetCurStage()
    {
        return _curStage;
    }
    /// <summary>
    /// 关服之前的状态
    /// </summary>
    /// <returns></returns>
    public int CurStageBeforeReset()
    {
        // Returns the same stored stage as GetCurStage.
        return _curStage;
    }

    /// <summary>
    /// 当前赛季阶段Meta
    /// </summary>
    /// <returns></returns>
    public SeasonStageMeta GetCurStageMeta()
    {
        int id = GetCurStage();
        if (id == -1)
            return null;

        return Singleton<DaoManager>.Instance.Query(DBName.SeasonStageDB, id) as SeasonStageMeta;
    }

    /// <summary>
    /// 当前赛季所有的阶段
    /// </summary>
    /// <returns></returns>
    public List<SeasonStageMeta> GetCurSeasonAllStageMeta()
    {
        // Reads every stage row in the table and keeps only those whose SeasonId matches the
        // current season. This works in table order rather than through the per-season query.
        List<SeasonStageMeta> lstMeta = new List<SeasonStageMeta>(4);
        List<IMeta> lst = Singleton<DaoManager>.Instance.QueryAll(DBName.SeasonStageDB);
        int seasonId = GetCurSeason();
        for (int i = 0; i < lst.Count; i++)
        {
            SeasonStageMeta meta = lst[i] as SeasonStageMeta;
            if (meta.SeasonId == seasonId)
                lstMeta.Add(meta);
        }

        return lstMeta;
    }

    /// <summary>
    /// 当前阶段积分配置信息
    /// </summary>
    /// <returns></returns>
    public SeasonStagePvpScoreMeta GetCurStagePvpScoreMeta()
    {
        int id = GetCurStage();
        if (id == -1)
            return null;

        return Singleton<DaoManager>.Instance.Query(DBName.SeasonStagePvpScoreDB, id) as SeasonStagePvpScoreMeta;
    }

    /// <summary>
    /// 获取指定赛季阶段的状态
    /// </summary>
    /// <param name="stageId"></param>
    /// <returns></returns>
    public SeasonStageState GetStageState(int stageId)
    {
        int curStage = GetCurStage();
        // Compares stage ids numerically against the current stage. For example, with current
        // stage 3, stage 2 is Pass, 3 is During and 4 is Next. While the stage is -1, every id
        // from 0 up is Next.
        if (stageId < curStage)
            return SeasonStageState.Pass;
        else if (stageId == curStage)
            return SeasonStageState.During;
        else
            return SeasonStageState.Next;
    }

    /// <summary>
    /// 赛季匹配阶段(匹配阶段由于服务器配置块的分开，旧赛季信息可能为空)
    /// </summary>
    public bool IsMatch()
    {
        // With no next-season servers or no notice date, the season counts as in its matching
        // phase. Otherwise it stays in that phase until the notice timestamp is reached.
        if (_nextMatchServers.Count <= 0 || string.IsNullOrEmpty(_nextNoticeTime))
            return true;

        return Singleton<TimeManager>.Instance.ConvertDateStrToStamp(_nextNoticeTime) > Singleton<TimeManager>.Instance.ServerTimeSecInt;
    }

    /// <summary>
    /// 指定阶段是否是结算阶段
    /// </summary>
    /// <param name="stageId"></param>
    /// <returns></returns>
    public bool IsJieSuanStage(int stageId)
    {
        SeasonStageMeta meta = Singleton<DaoManager>.Instance.Query(DBName.SeasonStageDB, stageId) as SeasonStageMeta;
        if (meta == null)
            return false;

        // A stage is a settlement stage exactly when its config carries a non-zero RewardId. An
        // unknown stage id gives false.
        return meta.RewardId != 0;
    }

    /// <summary>
    /// 最近的领奖阶段
    /// </summary>
    /// <param name="allowNull"></param>
    /// <param name="justNext"></param>
    /// <returns></returns>
    public SeasonStageMeta GetNearestJiesuanStage(bool allowNull = false, bool justNext = false)
    {
        int stageId = GetCurStage();
        SeasonStageDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.SeasonStageDB) as SeasonStageDao;
        int seasonId = GetCurSeason();
        List<SeasonStageMeta> lst = dao.QueryAllBySeason(seasonId);
        // 是否精确到赛季阶段
        if (justNext)
        {
            // With justNext, returns the first reward stage strictly after the current one in list
            // order, or null when there is none.
            for (int i = 0; i < lst.Count; i++)
            {
                SeasonStageMeta meta = lst[i];
                if (meta.SeasonstageId > stageId && meta.RewardId != 0)
                {
                    return meta;
                }
            }
        }
        else
        {
            // 领奖只看阶段时间
            SeasonStageMeta tmpMeta = null;
            for (int i = 0; i < lst.Count; i++)
            {
                SeasonStageMeta meta = lst[i];
                // Returns the first reward stage at or after the current one. Until then it
                // remembers the latest reward stage seen before it. For example, with rewards on
                // stages 2 and 4, current stage 3 gives 4, and current stage 5 gives 4 through
                // tmpMeta, or null when allowNull is set.
                if (meta.SeasonstageId >= stageId && meta.RewardId != 0)
                    return meta;
                else if (meta.RewardId != 0)
                    tmpMeta = meta;
            }

            if (!allowNull)
                return tmpMeta;
        }
        return null;
    }

    /// <summary>
    /// 当前阶段的世界等级
    /// </summary>
    /// <returns></returns>
    public int GetCurWorldLevel()
    {
        int curStage = GetCurStage();
        // A stage of 0 or -1 gives world level 0 without querying config.
        if (curStage <= 0)
            return 0;

        SeasonStageMeta meta = Singleton<DaoManager>.Instance.Query(DBName.SeasonStageDB, curStage) as SeasonStageMeta;
        return meta.LevelLimit;
    }
    /// <summary>
    /// 下一个阶段
    /// </summary>
    /// <returns></returns>
    public SeasonStageMeta GetNextStageMeta(bool diffrentLvLimit = false)
    {
        int curStage = GetCurStage();
        int seasonId = GetCurSeason();
        int curLvLimit = GetCurWorldLevel();
        SeasonStageDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.SeasonStageDB) as SeasonStageDao;
        List<SeasonStageMeta> lst = dao.QueryAllBySeason(seasonId);

        for (int i = 0, len = lst.Count; i < len; i++)
        {
            SeasonStageMeta meta = lst[i];
            // Returns the first stage in list order whose id is not below the current stage, and
            // this can be the current stage itself. With diffrentLvLimit, stages that share the
            // current level limit are skipped. For example, with stages 3 and 4 at limit 60 and
            // stage 5 at limit 70, current stage 3 gives stage 5.
            if (meta.SeasonstageId >= curStage)
            {
                if (!diffrentLvLimit || meta.LevelLimit != curLvLimit)
                    return meta;
            }
        }

        return null;
    }

    /// <summary>
    /// 更新已经购买的ID信息
    /// </summary>
    public void UpdateBuyInfo(int id, int num)
    {
        bool hasInfo = false;
        // Entries are only added when the id is absent, so each shop id has at most one entry. The
        // new count replaces the old one rather than adding to it.
        foreach (ShopBuyInfo info in _buyInfos)
        {
            if (info.shopId == id)
            {
                info.hasBuyNum = num;
                hasInfo = true;
            }
        }

        if (!hasInfo)
        {
            ShopBuyInfo info = new ShopBuyInfo();
            info.shopId = id;
            info.hasBuyNum = num;
            _buyInfos.Add(info);
        }
    }

    /// <summary>
    /// 重置购物数据
    /// </summary>
    public void ResetBuyInfo()
    {
        _buyInfos.Clear();
    }

    public int GetHasBuyNum(int shopId)
    {
        foreach (ShopBuyInfo info in _buyInfos)
        {
            if (info.shopId == shopId)
            {
                return info.hasBuyNum;
            }
        }

        // A shop id with no recorded purchase counts as 0 bought.
        return 0;
    }



    /// <summary>
    /// 赛季第几天，非赛季时间段内返回0
    /// </summary>
    public int GetCurSeasonDay()
    {
        // Returns 0 when no begin time is set or when the season has not started yet.
        if (_seasonBeginTime <= 0 || _seasonBeginTime > Singleton<TimeManager>.Instance.ServerTimeSecInt)
            return 0;

        // Counts partial days upward. If a day is 86400 seconds, 90000 seconds after the start
        // gives ceiling(1.04) = 2. At the exact start moment the result is 0.
        return (int)System.Math.Ceiling((Singleton<TimeManager>.Instance.ServerTimeSecInt - _seasonBeginTime) / (float)CommonConst.SECONDS_IN_DAY);
    }

    /// <summary>
    /// 获取阶段倒计时时间
    /// </summary>
    /// <param name="timeStr"></param>
    /// <returns></returns>
    public int GetStateCountTime(string timeStr)
    {
        // timeStr holds a 1-based day number and a time of day separated by a comma. A null or
        // empty string gives 0.
        if (string.IsNullOrEmpty(timeStr))
            return 0;
        uint stratTime = Singleton<SeasonModel>.Instance.GetSeaonBeginTime();
        string[] ss = timeStr.Split(',');

        // Target = season begin + (day - 1) days + seconds of the time part - 18000, and the
        // result is target minus the current server time. For example, day 3 adds two full days.
        // The result turns negative once the target has passed.
        return (int)stratTime + ((int.Parse(ss[0]) - 1) * CommonConst.SECONDS_IN_DAY + Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(ss[1]) - 18000) - Singleton<TimeManager>.Instance.ServerTimeSecInt;
    }

    /// <summary>
    /// 当前军衔等级
    /// </summary>
    /// <returns></returns>
    public int GetCurMilitaryLevel()
    {
        return (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_MilitaryRankLevel);
    }

    /// <summary>
    /// 军衔带颜色的名字
    /// </summary>
    /// <param name="meta"></param>
    /// <returns></returns>
    public string GetMilitaryColorStr(MilitaryRankMeta meta)
    {
        // Wraps the name in a color tag taken from the config row. For example, Color "red" and
        // Name "X" give "[color=red]X[/color]".
        return "[color=" + meta.Color + "]" + meta.Name + "[/color]";
    }

    public void SetMilitaryDailyRewardFlag(int flag)
    {
        // Refreshing the Militaryadd red point here keeps it in step with
        // CanGetMilitaryDailyReward, which reads this flag.
        _militaryDailyFlag = flag;
        Singleton<RedManager>.Instance.UpdateRedType(EnumRedType.Militaryadd);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnMilitaryInfo);
    }

    /// <summary>
    /// 军衔计算数据
    /// </summary>
    public void SetMilitaryDataInfo(int addExp, int subExpMin, int addTerExp, int addWildExp, int addExpMax, int addTerExpMax, int addWildExpMax)
    {
        MilitaryAddExp = addExp;
        MilitarySubExpMin = subExpMin;
        MilitaryAddTerExp = addTerExp;
        MilitaryAddWildExp = addWildExp;
        MilitaryAddExpMax = addExpMax;
        MilitaryAddTerExpMax = addTerExpMax;
        MilitaryAddWildExpMax = addWildExpMax;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnMilitaryInfo);
    }

    public bool CanGetMilitaryDailyReward()
    {
        // Only a flag of exactly 0 means the daily reward can be claimed. The initial -1 and any
        // other value mean it cannot.
        return _militaryDailyFlag == 0;
    }

    /// <summary>
    /// 当前武将试炼的关卡
    /// </summary>
    /// <returns></returns>
    public int GetCurPracticeId()
    {
        SeasonStageMeta meta = GetCurStageMeta();
        if (meta == null)
            return -1;
        return meta.PracticeId;
    }
    public void SetSeasonTaskState(int taskId, EnumSeasonTaskState state)
    {
        _seasonTaskState[taskId] = state;
    }

    public EnumSeasonTaskState GetSeasonTaskState(SeasonTaskMeta seaonTask)
    {
        // A task that the task module currently holds is in progress, whatever state is recorded
        // here.
        if (Singleton<TaskModule>.Instance.GetTaskDataById(seaonTask.TaskId) != null)
            return EnumSeasonTaskState.During;

        //没前置任务
        if (seaonTask.PostTask.Count == 0)
        {
            // For a task with no PostTask entries, a state stored by SetSeasonTaskState wins.
            // After that comes the task module's finished check, and otherwise the state is
            // UnKnow.
            if (_seasonTaskState.ContainsKey(seaonTask.TaskId))
                return _seasonTaskState[seaonTask.TaskId];

            if (Singleton<TaskModule>.Instance.CheckTaskIsFinish(seaonTask.TaskId))
                return EnumSeasonTaskState.Finish;
            return EnumSeasonTaskState.UnKnow;
        }
        else
        {
            //处理前置任务
            for (int i = 0; i < seaonTask.PostTask.Count; i++)
            {
                int pTaskid = seaonTask.PostTask.ElementAt(i);
                if (Singleton<TaskModule>.Instance.GetTaskDataById(pTaskid) != null)
                {
                    return EnumSeasonTaskState.During;
                }

                if (!_seasonTaskState.ContainsKey(pTaskid) || _seasonTaskState[pTaskid] != EnumSeasonTaskState.Finish)
                {
                    if (!Singleton<TaskModule>.Instance.CheckTaskIsFinish(seaonTask.TaskId))
                        return EnumSeasonTaskState.UnKnow;
                }
            }
            return EnumSeasonTaskState.Finish;
        }
    }

	public void OnMilitaryRankChange(PropertyData.Property obj)
	{
		Entity agent = MonoSingleton<CharManager>.Instance.GetHeroAgent();
		if (agent == null) return;

		// Only a rise in rank plays the effect, sounds and tip; a drop or an unchanged value
		// returns at once.
		if (obj.preIntVal >= obj.intVal) return;
		agent.GetComponent<ComEffect>(true).PlayEffect(11);
        MonoSingleton<AudioManager>.Instance.Play3DSound("Audio/ui/levelup.wav", 0.0f, true, false, true, agent.GetPos());

        // The rank config id combines the current season with the new rank level. The tip appears
        // only when such a row exists.
        int id = MilitaryRankDao.ConvertId(GetCurSeason(), (int)obj.intVal);
		MilitaryRankMeta meta = Singleton<DaoManager>.Instance.Query(DBName.MilitaryRankDB, id) as MilitaryRankMeta;
		if (meta != null)
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.GetFormat("Season_61", meta.Color, meta.Name, null, null, null));

        // The hero agent is fetched again before the second sound is played.
        if (MonoSingleton<CharManager>.Instance.GetHeroAgent() != null)
            MonoSingleton<AudioManager>.Instance.Play3DSound("Audio/ui/levelup_mono.wav", 0.0f, true, false, true, MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos());
    }

    public MilitaryRankMeta GetMilitaryRankMeta()
    {
        
        // Looks up the config row for the hero's current rank level in the current season; it can
        // be null if no row exists.
        int id = MilitaryRankDao.ConvertId(GetCurSeason(), (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_MilitaryRankLevel));
        return Singleton<DaoManager>.Instance.Query(DBName.MilitaryRankDB, id) as MilitaryRankMeta;
    }
    public void OnPassiveSkillExpChange(PropertyData.Property obj)
    {
        // Reacts only to gains. The tip panel opens once when the hero's level equals the current
        // world level and experience is at its maximum. HasRemindExpFull then blocks it until the
        // flag is cleared by Clear or through its setter.
        if (obj.intVal - obj.preIntVal > 0)
        {
            int lv = Singleton<HeroModel>.Instance.GetLevel();
            int passiveSkillLimitLv = GetCurWorldLevel();
            int exp = Singleton<HeroModel>.Instance.GetCurExp();
            int maxExp = Singleton<HeroModel>.Instance.GetMaxExp();
            if (lv == passiveSkillLimitLv && exp == maxExp && !HasRemindExpFull)
            {
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.BagWorldLevelTipView);
                HasRemindExpFull = true;
                // The panel hides itself again after a delay of 5 through TimeManager.
                Singleton<TimeManager>.Instance.DelayDoByTime(5, () =>
                {
                    MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.BagWorldLevelTipView);
                });
            }
        }
    }
    /// <summary>
    /// 赛季任务是否已经过期
    /// </summary>
    /// <param name="taskId"></param>
    /// <returns></returns>
    public bool GetIsSeasonTaskPassed(int taskId)
    {
        // The close-time map is built lazily on first use. If the season has no tasks, the map
        // stays empty and is rebuilt on every call.
        if (_seasonTaskCloseTime.Count == 0)
            InitSeasonTaskCloseTime();

        // Ids with no close time never count as expired. Otherwise a task has expired only once
        // the server time is strictly past its close time.
        return _seasonTaskCloseTime.ContainsKey(taskId) && (_seasonTaskCloseTime[taskId] - Singleton<TimeManager>.Instance.ServerTimeSecInt < 0);
    }
    /// <summary>
    /// 初始化赛季任务关闭时间
    /// </summary>
    private void InitSeasonTaskCloseTime()
    {
        _seasonTaskCloseTime.Clear();
        var lst = Singleton<DaoManager>.Instance.QueryAll(DBName.SeasonTaskDB);
        for (int i = 0; i < lst.Count; i++)
        {
            // Each task's close time is derived from the season begin time in the same way as
            // GetStateCountTime, using its EndTime in "day,time" form.
            int endTimer = (int)GetSeaonBeginTime();
            SeasonTaskMeta meta = lst[i] as SeasonTaskMeta;
            string[] endTime = meta.EndTime.Split(',');
            endTimer += (int.Parse(endTime[0]) - 1) * CommonConst.SECONDS_IN_DAY + Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(endTime[1]) - 18000;
            _seasonTaskCloseTime[meta.TaskId] = endTimer;

            for (int j = 0; j < meta.PostTask.Count; j++)
            {
                // Each PostTask id gets its parent's close time. When several tasks list the same
                // id, the task processed last decides it.
                _seasonTaskCloseTime[meta.PostTask.ElementAt(j)] = endTimer;
            }

        }
    }

    /// <summary>
    /// 赛季预览使用
    /// </summary>
    private void InitNewSeasonPreview()
    {
        ServerSeasonMeta meta = Singleton<DaoManager>.Instance.Query(DBName.ServerSeasonDB, Singleton<HeroModel>.Instance.ServerId, false) as ServerSeasonMeta;
        // The preview is built only when this server's row points to a later season than the
        // current one.
        if (meta != null && meta.SeasonId > GetCurSeason())
        {
            _nextBegainTime = Singleton<TimeManager>.Instance.ConvertDateStringToTimestamp(meta.SeasonStartDate, true);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnSeasonInfo);

            _nextMatchServers.Clear();
            _nextNoticeTime = meta.SeasonNoticeDate;
            // SeasonServerMatchList is a comma list of server ids or "first-last" ranges, turned
            // into display names through the server-name table. For example, "5,10-20" yields the
            // name for 5 and then "name10-name20".
            foreach (string serverConfig in meta.SeasonServerMatchList.Split(','))
            {
                // 是配置段
                if (serverConfig.Contains("-"))
                {
                    string[] time = serverConfig.Split("-");
                    if (time.Length >= 2)
                    {
                        int firstId = int.Parse(time[0]);
                        int lastId = int.Parse(time[1]);

						string firstName = (Singleton<DaoManager>.Instance.Query(DBName.KfSeverNameDB, firstId) as KfSeverNameMeta).Display;
						string lastName = (Singleton<DaoManager>.Instance.Query(DBName.KfSeverNameDB, lastId) as KfSeverNameMeta).Display;
						_nextMatchServers.Add(firstName + "-" + lastName);
                    }
                }
                else
                {
					int id = int.Parse(serverConfig);
					string name = (Singleton<DaoManager>.Instance.Query(DBName.KfSeverNameDB, id) as KfSeverNameMeta).Display;
					_nextMatchServers.Add(name);
                }
            }
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnSeasonInfo);
        }
    }

    /// <summary>
    /// 是否是第一赛季合服
    /// </summary>
    /// <returns></returns>
    public bool IsSeasonOneMergedServer()
    {
        return MerServerCount != 0;
    }

    /// <summary>
    /// 是否需要合服
    /// </summary>
    /// <returns></returns>
    public bool CheckIsNeedMergeServer()
    {
        // 不是第一赛季
        if (GetCurSeason() > 1)
        {
            return false;
        }
        else
        {
            int curServerId = Singleton<HeroModel>.Instance.ServerId;
            string[] st = null;
            st = GlobalDao.GetGlobal().ServerApplyId.Split(',');
            // ServerApplyId uses the same comma list of ids and "first-last" ranges, with
            // inclusive bounds. For example, "3,10-20" matches servers 3 and 10 through 20.
            foreach (string serverConfig in st)
            {
                // 是配置段
                if (serverConfig.Contains("-"))
                {
                    string[] time = serverConfig.Split("-");
                    if (time.Length >= 2)
                    {
                        int firstId = int.Parse(time[0]);
                        int lastId = int.Parse(time[1]);
                        if (firstId <= curServerId && curServerId <= lastId)
                            return true;

                    }
                }
                else
                {
                    if (int.Parse(serverConfig) == curServerId)
                        return true;
                }
            }
        }

        return false;
    }
}
