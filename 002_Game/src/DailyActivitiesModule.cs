/*
 * Keeps the client's copy of daily and weekly guidance activities, their activity points, the
 * claimed point milestones and the booked activity ids, all filled from server messages. Init
 * registers one handler per server message and a red-point check under id 20. Each handler
 * overwrites the matching fields and then broadcasts a UI refresh event; the guide-data and points
 * handlers also ask RedManager to re-run the id 20 check. That check reads the same state: an
 * unlocked activity that has reached its required count and is not claimed, or a point milestone
 * that has been reached and not claimed. Send methods only build and send a request, and local
 * state changes only when the matching reply arrives.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf;
using NetCmd;

/// <summary>
/// 每日指引
/// </summary>
public class DailyActivitiesModule : Singleton<DailyActivitiesModule>
{
    /// <summary>
    /// Set from every guide data message and only read through TokenNum.
    /// </summary>
    private int _tokenNum;               //掌门令数量
    /// <summary>
    /// Replaced by each schedule message and compared against the milestone thresholds of the
    /// current practice stage.
    /// </summary>
    private int _dailyProcessValue;      //日常当前活跃度
    private int _weeklyProcessValue;     //周常当前活跃度

    /// <summary>
    /// Keyed by activity id, with one entry per id since the last full refresh. Later partial
    /// messages update these entries in place rather than adding new ones.
    /// </summary>
    private Dictionary<int, DailyActivityData> _dicActivityDatas = new Dictionary<int, DailyActivityData>();

    /// <summary>
    /// Kept free of duplicates by the add and remove checks in the booking handlers.
    /// </summary>
    private List<int> _subscribeList = new List<int>();           //预约id
    private List<int> _openList = new List<int>();                //进入活动id

    /// <summary>
    /// A meta is appended only when its id first enters _dicActivityDatas, so each meta appears at
    /// most once per full refresh.
    /// </summary>
    private List<PracticeDailyMeta> _practiceDailyMetas = new List<PracticeDailyMeta>();            //日常配置数据
    private List<PracticeDailyMeta> _practiceWeeklyMetas = new List<PracticeDailyMeta>();           //周常配置数据
    /// <summary>
    /// Milestone thresholds already claimed, rebuilt on each schedule message and read by
    /// JudgeIsReviceReward.
    /// </summary>
    private List<int> _dailyScheduleAward = new List<int>();          //已领取活跃奖励日常进度
    private List<int> _weeklyScheduleAward = new List<int>();         //已领取活跃奖励周常进度

    #region get

    public override void Dispose()
    {
    }

    public int TokenNum
    {
        get { return _tokenNum; }
    }

    public int DailyProcessValue
    {
        get { return _dailyProcessValue; }
    }

    public int WeeklyProcessValue
    {
        get { return _weeklyProcessValue; }
    }

    public List<PracticeDailyMeta> PracticeDailyMetas
    {
        get { return _practiceDailyMetas; }
    }

    public List<PracticeDailyMeta> PracticeWeeklyMetas
    {
        get { return _practiceWeeklyMetas; }
    }
    #endregion

    /// <summary>
    /// Clear runs after the listeners are registered, so the first guide message starts from empty
    /// lists.
    /// </summary>
    public override void Init()
    {
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_GUIDE_DATA_NTF, OnDailyDataRes);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_GET_GUIDE_REWARD_ACK, OnReceiveReward);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_GUIDE_SCHEDULE_INFO, OnActivityProcessData);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_GET_GUIDE_SCHEDULE_ACK, OnReceiveProcessReward);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_BOOK_DAILY_ACTIVITY_NTF, OnActivityDataRes);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_BOOK_DAILY_ACTIVITY_ACK, ReceiveActivityBook);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_CANCEL_BOOK_DAILY_ACTIVITY_ACK, ReceiveCancelActivityBook);
        // Handlers call UpdateRedType(20) to make RedManager re-run UpdateRedPoint.
        Singleton<RedManager>.Instance.AddRedPointFun(20, UpdateRedPoint, EnumFunctionId.DailyActivities);
        Clear();
    }

    /// <summary>
    /// Empties only the meta lists and the activity dictionary; the token count, activity points,
    /// claimed milestones and bookings are kept.
    /// </summary>
    public void Clear()
    {
        _practiceDailyMetas.Clear();
        _practiceWeeklyMetas.Clear();
        _dicActivityDatas.Clear();
    }

    /// <summary>
    /// Shows nothing while the feature is locked, and checks daily state before weekly, stopping at
    /// the first hit.
    /// </summary>
    private bool UpdateRedPoint()
    {
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.DailyActivities)) return false;

        if (JudgeDailyRewardIsCompleted()) return true;

        if (JudgeWeeklyRewardIsCompleted()) return true;

        return false;
    }

    #region 判断可领奖状态

    /// <summary>
    /// Makes two passes. In the first, any unlocked daily activity whose count has reached Times
    /// and whose state is not 1 gives true. In the second, it loads the award row for the current
    /// practice stage with type 1, splits Schedule on '|' and returns true for the first unclaimed
    /// threshold that the daily points reach. Example: Schedule "20|40|60", 45 points and claimed
    /// [20]: 20 is skipped and 40 ≤ 45, so the result is true.
    /// </summary>
    public bool JudgeDailyRewardIsCompleted()
    {
        foreach (PracticeDailyMeta activityMeta in PracticeDailyMetas)
        {
            // NONE means the activity has no unlock gate; activities whose gate is still closed
            // are skipped.
            if (activityMeta.FunctionId != EnumFunctionId.NONE)
            {
                if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(activityMeta.FunctionId)) continue;
            }

            int activityId = activityMeta.Idx;
            int finishCount = GetActivityFinishCount(activityId);
            int state = GetActivityState(activityId);
            //判断是否已领取
            if (state != 1)
            {
                if (finishCount >= activityMeta.Times)
                {
                    return true;
                }
            }
        }

        GameData param = new GameData();
        int practiceId = Singleton<SeasonModel>.Instance.GetCurPracticeId();
        // A practice id of 0 or below means no stage, so the result is false before any table
        // query.
        if (practiceId <= 0) { return false; }

        param["stageId"] = practiceId;
        param["type"] = 1;
        PracticeScheduleAwardMeta meta = Singleton<DaoManager>.Instance.Query(DBName.PracticeScheduleAwardDB, param) as PracticeScheduleAwardMeta;
        string[] stageTexts = meta.Schedule.Split("|");
        foreach (var stageText in stageTexts)
        {
            // Convert.ToInt32 throws FormatException on any piece that is not numeric.
            int stage = Convert.ToInt32(stageText);
            if (JudgeIsReviceReward(DailyType.Day, stage)) { continue; }
            if (_dailyProcessValue >=stage) { return true; }
        }

        return false;
    }

    /// <summary>
    /// Milestone half of JudgeDailyRewardIsCompleted only, with the same check of the practice id.
    /// </summary>
    public bool IsDailyProcessCanGet()
    {
        GameData param = new GameData();
        int practiceId = Singleton<SeasonModel>.Instance.GetCurPracticeId();
        if (practiceId <= 0) { return false; }

        param["stageId"] = practiceId;
        param["type"] = 1;
        PracticeScheduleAwardMeta meta = Singleton<DaoManager>.Instance.Query(DBName.PracticeScheduleAwardDB, param) as PracticeScheduleAwardMeta;
        string[] stageTexts = meta.Schedule.Split("|");
        foreach (var stageText in stageTexts)
        {
            int stage = Convert.ToInt32(stageText);
            if (JudgeIsReviceReward(DailyType.Day, stage)) { continue; }
            if (_dailyProcessValue >= stage) { return true; }
        }

        return false;
    }
    
    /// <summary>
    /// Weekly mirror of the daily check: it uses the weekly metas, award row type 2, the weekly
    /// points and the weekly claimed list.
    /// </summary>
    public bool JudgeWeeklyRewardIsCompleted()
    {
        foreach (PracticeDailyMeta activityMeta in PracticeWeeklyMetas)
        {
            if (activityMeta.FunctionId != EnumFunctionId.NONE)
            {
                if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(activityMeta.FunctionId)) continue;
            }

            int activityId = activityMeta.Idx;
            int finishCount = GetActivityFinishCount(activityId);
            int state = GetActivityState(activityId);
            //判断是否已领取
            if (state != 1)
            {
                if (finishCount >= activityMeta.Times)
                {
                    return true;
                }
            }
        }

        GameData param = new GameData();
        int practiceId = Singleton<SeasonModel>.Instance.GetCurPracticeId();
        if (practiceId <= 0) { return false; }

        param["stageId"] = practiceId;
        param["type"] = 2;
        PracticeScheduleAwardMeta meta = Singleton<DaoManager>.Instance.Query(DBName.PracticeScheduleAwardDB, param) as PracticeScheduleAwardMeta;
        string[] stageTexts = meta.Schedule.Split("|");
        foreach (var stageText in stageTexts)
        {
            int stage = Convert.ToInt32(stageText);
            if (JudgeIsReviceReward(DailyType.Week, stage)) { continue; }
             if (_weeklyProcessValue >= stage) { return true; }
        }
        return false;
    }

    /// <summary>
    /// Weekly counterpart of IsDailyProcessCanGet, checking milestones only.
    /// </summary>
    public bool IsWeekProcessCanGet()
    {
        GameData param = new GameData();
        int practiceId = Singleton<SeasonModel>.Instance.GetCurPracticeId();
        if (practiceId <= 0) { return false; }

        param["stageId"] = practiceId;
        param["type"] = 2;
        PracticeScheduleAwardMeta meta = Singleton<DaoManager>.Instance.Query(DBName.PracticeScheduleAwardDB, param) as PracticeScheduleAwardMeta;
        string[] stageTexts = meta.Schedule.Split("|");
        foreach (var stageText in stageTexts)
        {
            int stage = Convert.ToInt32(stageText);
            if (JudgeIsReviceReward(DailyType.Week, stage)) { continue; }
            if (_weeklyProcessValue >= stage) { return true; }
        }

        return false;
    }
    #endregion

    #region 数据相关


    #region 日常数据 
    //日常数据
    private void OnDailyDataRes(IMessage obj)
    {
        GuideData data = obj as GuideData;
        if (data == null) { return; }
        _tokenNum = data.Tokennum;

        // RefreshType 0 is a full refresh that clears the lists and the dictionary before
        // rebuilding. Other values merge into existing entries, and the flag is passed on with the
        // broadcast.
        bool isTab = data.RefreshType == 0;
        if (isTab)
        {
            _practiceDailyMetas.Clear();
            _practiceWeeklyMetas.Clear();
            _dicActivityDatas.Clear();
        }

        PracticeDailyMeta activityMeta;
        foreach (var item in data.List)
        {
            activityMeta = Singleton<DaoManager>.Instance.Query(DBName.PracticeDailyDB, item.Id) as PracticeDailyMeta;
            DailyActivityData activityData = new DailyActivityData();
            // For a known id the entry is updated in place and its meta is not added again. For a
            // new id an entry is added and the meta goes to the daily or weekly list by TypeID;
            // other TypeIDs get a data entry but stay out of both lists.
            if (_dicActivityDatas.TryGetValue(item.Id, out activityData))
            {
                activityData.ActivityId = item.Id;
                activityData.FinishCount = item.Num;
                activityData.State = item.Get;
            }
            else
            {
                DailyActivityData newActivityData = new DailyActivityData();
                newActivityData.ActivityId = item.Id;
                newActivityData.FinishCount = item.Num;
                newActivityData.State = item.Get;
                _dicActivityDatas.Add(item.Id, newActivityData);
                if (activityMeta.TypeID == DailyType.Day)
                {
                    _practiceDailyMetas.Add(activityMeta);
                }
                else if(activityMeta.TypeID == DailyType.Week)
                {
                    _practiceWeeklyMetas.Add(activityMeta);
                }
            }
            //悬赏刷新
            if (activityMeta.EventType == 9)
            {
                // Once the server count reaches Times, TaskModule is asked to remove its bounty
                // task.
                if (item.Num >= activityMeta.Times)
                {
                    Singleton<TaskModule>.Instance.RemoveBountyTask();
                }
            }
        }
        
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.REFRESH_DAILYGUIDANCE, isTab);
        Singleton<RedManager>.Instance.UpdateRedType(20);
        Logger.LogDebug("####日常活动--》服务器返回--》更新日常活动数据:任务数量");
    }

    //根据id获取一条活动数据
    public DailyActivityData GetActivityData(int activityId)
    {
        DailyActivityData data = new DailyActivityData();
        // Returns the stored instance itself, so changing it changes module state; returns null
        // for ids never received.
        if (_dicActivityDatas.TryGetValue(activityId, out data))
        {
            return data;
        }

        return null;
    }

    //根据id获取活动完成次数
    public int GetActivityFinishCount(int activityId)
    {
        // Uses the server count when one is present. Without one, EventType 112 activities report
        // the rollId of TaskModule's current roll data (0 if there is none), and every other
        // activity reports 0.
        DailyActivityData data = GetActivityData(activityId);
        if (data != null)
        {
            return data.FinishCount;
        }

        PracticeDailyMeta meta = Singleton<DaoManager>.Instance.Query(DBName.PracticeDailyDB, activityId) as PracticeDailyMeta;

        if (meta.EventType == 112)
        {
            if (Singleton<TaskModule>.Instance.currentRollData == null)
            {
                return 0;
            }           
            return Singleton<TaskModule>.Instance.currentRollData.rollId;
        }

        return 0;
    }

    //根据id获取活动状态
    public int GetActivityState(int activityId)
    {
        // Unknown ids report state 0, so the reward checks treat them as unclaimed.
        DailyActivityData data = GetActivityData(activityId);
        if (data != null)
        {
            return data.State;
        }

        return 0;
    }

    #region 发送协议

    //领取每日指引奖励
    public void SendGetGuideReward(int activityId)
    {
        // Changes no local state; the outcome arrives through OnReceiveReward.
        GetGuideReward proto = new GetGuideReward();
        proto.Id = activityId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GET_GUIDE_REWARD, proto, 0);
    }
    private void OnReceiveReward(IMessage obj)
    {
        GetGuideReward proto = obj as GetGuideReward;
        if (proto == null) { return; }

        // Res 0 shows a fixed tip. Any other code builds a language key, for example Res 3 gives
        // "DailyGuideError_3". Stored data is left unchanged either way.
        if (proto.Res == 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip("领取成功!");
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DailyGuideError_"+ proto.Res.ToString());
        }
        Logger.LogDebug("####日常活动--》服务器返回--》领取日常活动奖励返回");
    }
    #endregion

    #endregion


    #region 进度数据

    private void OnActivityProcessData(IMessage obj)
    {
        ScheduleInfo data = obj as ScheduleInfo;
        if (data == null) { return; }

        // Points and both claimed lists are replaced as a whole, not merged.
        _dailyProcessValue = data.Dayschedule;
        _weeklyProcessValue = data.Weekschedule;

        _dailyScheduleAward.Clear();
        _weeklyScheduleAward.Clear();
        foreach (var item in data.Dayaward)
        {
            int stage = item.Getschedule;
            _dailyScheduleAward.Add(Convert.ToInt32(stage));
        }

        foreach (var item in data.Weekaward)
        {
            int stage = item.Getschedule;
            _weeklyScheduleAward.Add(Convert.ToInt32(stage));
        }

        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.REFRESH_DAILYAWARD);
        Singleton<RedManager>.Instance.UpdateRedType(20);
        Logger.LogDebug("####日常活动--》服务器返回--》日常活动活跃度进度信息");
    }

    /// <summary>
    /// True when stage is in the claimed list for that type; any other DailyType gives false.
    /// </summary>
    public bool JudgeIsReviceReward(DailyType type,int stage)
    {
        if (type == DailyType.Day)
        {
            if (_dailyScheduleAward.Contains(stage)) {                return true; }
        }
        else if ( type == DailyType.Week)
        {
            if (_weeklyScheduleAward.Contains(stage)) { return true; }
        }
        return false;
    }

    //发送领取活跃奖励
    public void SendReceiveProcessReward(int type, int process)
    {
        // Sends type and process exactly as given; nothing is checked locally.
        GetScheduleAward proto = new GetScheduleAward();
        proto.Type = type;
        proto.Schedule = process;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_GET_GUIDE_SCHEDULE_REWARD, proto, 0);
    }

    private void OnReceiveProcessReward(IMessage obj)
    {
        GetScheduleAward proto = obj as GetScheduleAward;
        if (proto == null) { return; }
        // The result code, including 0, always goes through the language key
        // "ReceiveProcessProto_" + Res. The claimed list and the red point are not updated here.
        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("ReceiveProcessProto_" + proto.Res));
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.REFRESH_DAILYAWARD);
        Logger.LogDebug("####日常活动--》服务器返回--》领取日常活动奖励返回");
    }
    #endregion


    /// <summary>
    /// 预约
    /// </summary>
    /// <param name="obj"></param>
    private void OnActivityDataRes(IMessage obj)
    {
        BookDailyActivityData data = obj as BookDailyActivityData;
        if (data == null) { return; }

        // One Type applies to every id in the message: 1 adds a booking, 2 removes it, and other
        // values are ignored.
        int type = data.Type;
        foreach (var item in data.List)
        {
            UpdateActivityData(type, item.Id);
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.REFRESH_ACTIVITYDAILYG);

        Logger.LogDebug("####日常活动--》服务器返回--》预约数据");
    }

    /// <summary>
    /// Gives set behaviour to the booking list: adding an id twice or removing an absent id does
    /// nothing.
    /// </summary>
    private void UpdateActivityData(int type, int id)
    {
        if (type == 1)
        {
            if (!_subscribeList.Contains(id))
            {
                _subscribeList.Add(id);
            }
        }
        else if (type == 2)
        {
            if (_subscribeList.Contains(id))
            {
                _subscribeList.Remove(id);
            }
        }
    }

    /// <summary>
    /// Same add and remove rules as UpdateActivityData, applied to _openList.
    /// </summary>
    private void UpdateActivityStartData(int type, int id)
    {
        if (type == 1)
        {
            if (!_openList.Contains(id))
            {
                _openList.Add(id);
            }
        }
        else if (type == 2)
        {
            if (_openList.Contains(id))
            {
                _openList.Remove(id);
            }
        }
    }
    //发送活动预约
    public void SendActivityBook(int id)
    {
        BookDailyActivity proto = new BookDailyActivity();
        proto.Id = id;
        // The booking list changes only when ReceiveActivityBook gets Res 0.
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_BOOK_DAILY_ACTIVITY, proto, 0);
        Logger.LogDebug("####日常活动--》发送活动预约:" + id.ToString());
    }

    private void ReceiveActivityBook(IMessage obj)
    {
        BookDailyActivity proto = (obj as BookDailyActivity);
        if (proto == null) { return; }
        if (proto.Res == 0)
        {
            // On success the id is added without duplication. On failure a tip keyed
            // "DailyBookActivity_" + Res is shown and the list is left as is.
            if (!_subscribeList.Contains(proto.Id))
            {
                _subscribeList.Add(proto.Id);
            }
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.REFRESH_ACTIVITYDAILYG);
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DailyBookActivity_" + proto.Res.ToString());
        }
        Logger.LogDebug("####日常活动--》服务器返回--》活动预约返回");
    }
    //发送活动取消预约
    public void SendCancelActivityBook(int id)
    {
        CancelBookDailyActivity proto = new CancelBookDailyActivity();
        proto.Id = id;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_CANCEL_BOOK_DAILY_ACTIVITY, proto, 0);
        Logger.LogDebug("####日常活动--》发送取消活动预约:" + id.ToString());
    }

    private void ReceiveCancelActivityBook(IMessage obj)
    {
        CancelBookDailyActivity proto = (obj as CancelBookDailyActivity);
        if (proto == null) { return; }
        // On success the id is removed. On failure a tip keyed "DailyNotActivity_" + Res is shown
        // and the list is left as is.
        if (proto.Res == 0)
        {
            if (_subscribeList.Contains(proto.Id))
            {
                _subscribeList.Remove(proto.Id);
            }
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.REFRESH_ACTIVITYDAILYG);
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("DailyNotActivity_" + proto.Res.ToString());
        }
        Logger.LogDebug("####日常活动--》服务器返回--》取消活动预约返回");
    }

    #endregion
}

/// <summary>
/// Mutable record for one server activity entry. The reward checks treat State 1 as claimed.
/// </summary>
public class DailyActivityData
{
    private int _activityId;                       //活动id
    private int _finishCount;                      //已完成次数
    private int _state;                            //状态

    public int ActivityId
    {
        get { return _activityId; }
        set { _activityId = value; }
    }
    public int FinishCount
    {
        get { return _finishCount; }
        set { _finishCount = value; }
    }
    public int State
    {
        get { return _state; }
        set { _state = value; }
    }
}
