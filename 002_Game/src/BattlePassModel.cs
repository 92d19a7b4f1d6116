/*
 * Keeps two independent BattlePassData instances, one for the season pass and one for the
 * limited-time activity pass, and provides getters, network handlers and red-point checks for
 * each. Every ack or data push writes into the matching instance, broadcasts BattlePassRefresh to
 * the UI, then refreshes the function-open state and five red points through RedManager. Config
 * pushes also broadcast MAIN_VIEW_CHECKICON so main-view icons can be rechecked. Init registers
 * the red-point callbacks; each top-level callback returns false while its function is closed and
 * otherwise ORs four sub-checks. The activity half repeats the season logic against its own data,
 * pass type and function id.
 */
using static Constant;
using Google.Protobuf.Collections;
using NetCmd;
using System.Collections.Generic;

public class BattlePassModel : Singleton<BattlePassModel>
{
    /// <summary>
    /// The two passes never share state. Clear swaps in fresh instances, which drops config and
    /// times, so a new config push is needed before data pushes are kept again.
    /// </summary>
    private BattlePassData _seasonBattlePassData = new BattlePassData();
    private BattlePassData _activityBattlePassData = new BattlePassData();

    public static readonly long PassTypepre = 10000000000;

    public override void Dispose()
    {

    }

    /// <summary>
    /// Each red id is tied to one check and to the function id that gates it; season ids use Pass
    /// and activity ids use ActivityPass.
    /// </summary>
    public override void Init()
    {
        // 季度通证红点
        RedManager.Instance.AddRedPointFun(RedId.Pass_SeasonUpdate, SeasonUpdateRed, EnumFunctionId.Pass);
        RedManager.Instance.AddRedPointFun(RedId.Pass_SeasonBuyBattlePass, SeasonBattlePassGetProHasRed, EnumFunctionId.Pass);
        RedManager.Instance.AddRedPointFun(RedId.Pass_SeasonBuyDailyTaskReward, SeasonBattlePassDailyTaskRewardHasRed, EnumFunctionId.Pass);
        RedManager.Instance.AddRedPointFun(RedId.Pass_SeasonBuySeasonTaskReward, SeasonBattlePassSeasonTaskRewardHasRed, EnumFunctionId.Pass);
        RedManager.Instance.AddRedPointFun(RedId.Pass_SeasonBuyLevelReward, SeasonBattlePassRewardHasRed, EnumFunctionId.Pass);

        // 限时通证红点
        RedManager.Instance.AddRedPointFun(RedId.Pass_ActivityUpdate, ActivityUpdateRed, EnumFunctionId.ActivityPass);
        RedManager.Instance.AddRedPointFun(RedId.Pass_ActivityBuyBattlePass, ActivityBattlePassGetProHasRed, EnumFunctionId.ActivityPass);
        RedManager.Instance.AddRedPointFun(RedId.Pass_ActivityBuyDailyTaskReward, ActivityBattlePassDailyTaskRewardHasRed, EnumFunctionId.ActivityPass);
        RedManager.Instance.AddRedPointFun(RedId.Pass_ActivityBuySeasonTaskReward, ActivityBattlePassSeasonTaskRewardHasRed, EnumFunctionId.ActivityPass);
        RedManager.Instance.AddRedPointFun(RedId.Pass_ActivityBuyLevelReward, ActivityBattlePassRewardHasRed, EnumFunctionId.ActivityPass);

    }

    public void Clear()
    {
        _seasonBattlePassData = new BattlePassData();
        _activityBattlePassData = new BattlePassData();

    }

    public int GetSeasonNowPassLevel()
    {
        return _seasonBattlePassData.NowPassLevel;
    }

    /// <summary>
    /// The pass is at max level when its level reaches the count stored under the pass's converted
    /// config id; for example, level 30 against a count of 30 gives true. This reads the config's
    /// ID, so the config must be set and its key must exist in activityIdCount.
    /// </summary>
    public bool GetIsSeasonBattlePassMaxLevel()
    {
        int NowPassLevel = GetSeasonNowPassLevel();
        long cfgId = PassControlDao.ConvertId(EnumBattlePass.Season, GetSeasonNowPassConfig().ID);
        PassRewardDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.PassRewardDB) as PassRewardDao;
        return NowPassLevel >= dao.activityIdCount[cfgId];
    }

    public int GetSeasonNowPassExp()
    {
        return _seasonBattlePassData.NowPassExp;
    }

    public PassTimeData GetSeasonNowPassTime()
    {
        return _seasonBattlePassData.NowPassTime;
    }

    public List<PassPortTaskData> GetSeasonBattlePassTaskList()
    {
        return _seasonBattlePassData.BattlePassTaskList;
    }

    /// <summary>
    /// Any recharge id above zero counts as owning the pro pass.
    /// </summary>
    public bool IsSeasonProBattlePass()
    {
        return _seasonBattlePassData.BattlePassRechargeId > 0;
    }

    public bool GetSeasonBuyProPassRed()
    {
        return _seasonBattlePassData.IsReadBuyPro;
    }

    /// <summary>
    /// Marks the buy-pro prompt as read, then has RedManager re-evaluate the buy-pass red point,
    /// which now returns false.
    /// </summary>
    public void SetSeasonBuyProPassRed(bool isRead)
    {
        _seasonBattlePassData.IsReadBuyPro = isRead == true ? true : true;
        Singleton<RedManager>.Instance.UpdateRedType(RedId.Pass_SeasonBuyBattlePass);
    }

    /// <summary>
    /// The pass is open only when a config is set and its ID is positive, so a config push with id
    /// 0 makes this false.
    /// </summary>
    public bool IsSeasonBattlePassFuncOpen()
    {
        PassControlMeta passConfig = GetSeasonNowPassConfig();

        bool isOpen = false;
        if (passConfig != null && passConfig.ID > 0)
        {
            isOpen = true;
        }
        return isOpen;
    }

    public PassControlMeta GetSeasonNowPassConfig()
    {
        return _seasonBattlePassData.NowPassCfg;
    }

    public PassPortTaskData GetSeasonTaskStatus(int taskId)
    {
        return _seasonBattlePassData.GetTaskStatus(taskId);
    }

    public int GetSeasonNormalRewardStatus(int level)
    {
        return _seasonBattlePassData.GetNormalRewardStatus(level);
    }

    public int GetSeasonProRewardStatus(int level)
    {
        return _seasonBattlePassData.GetProRewardStatus(level);
    }

    // 购买等级和经验的返回处理
    public void OnSeasonBuyPassExpAck(int level, int exp)
    {
        // The server's level and exp replace the local values directly, with no comparison against
        // the current ones.
        _seasonBattlePassData.NowPassLevel = level;
        _seasonBattlePassData.NowPassExp = exp;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.BattlePassRefresh, null);
        NotiftSeasonUpdateRed();
    }

    // 领取等级奖励返回处理
    public void OnSeasonGetPassRewardAck(BattlePassRewardType rewardType, int level, RepeatedField<PassPortRewardUnit> reward, RepeatedField<PassPortRewardUnit> superReward)
    {
        // Claims go through SetPassGetedRewards, which adds to the claimed sets instead of
        // replacing them.
        _seasonBattlePassData.SetPassGetedRewards(rewardType, level, reward, superReward);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.BattlePassRefresh, null);
        NotiftSeasonUpdateRed();
    }

    // 领取任务奖励返回处理
    public void OnGetTaskRewardAck(int level, int exp, int taskId)
    {
        // Level, exp and the claimed task change in one step, so the level-reward and task red
        // points are recomputed from consistent values.
        _seasonBattlePassData.SetGetTaskReward(level, exp, taskId);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.BattlePassRefresh, null);
        NotiftSeasonUpdateRed();

    }

    // 通行证数据修改推送
    public void OnPassDataNtf(PassPortData proto)
    {
        // SetPassData skips the push while no season config is set, but the UI refresh and
        // red-point updates still run.
        _seasonBattlePassData.SetPassData(proto);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.BattlePassRefresh, null);
        NotiftSeasonUpdateRed();

    }

    // 通行证活动配置推送
    public void OnPassConfigDataNtf(PassPortConfig proto)
    {
        // Replaces the season config and time window; a zero id turns the season pass off.
        _seasonBattlePassData.OnPassConfigDataNtf(proto, EnumBattlePass.Season);

        // 这个会刷新一些icon是否开启、
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.BattlePassRefresh, null);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.MAIN_VIEW_CHECKICON, null);
        // Evaluates the season top-level check directly instead of going through
        // NotiftSeasonUpdateRed.
        SeasonUpdateRed();
    }

    private void NotiftSeasonUpdateRed()
    {
        // Refreshes the Pass function-open state before the red points are re-evaluated, because
        // SeasonUpdateRed first asks CheckFunOpen for Pass.
        Singleton<FunOpenManager>.Instance.UpdateFunOpenInfo(EnumFunctionId.Pass, false, true);

        Singleton<RedManager>.Instance.UpdateRedType(RedId.Pass_SeasonUpdate);
        Singleton<RedManager>.Instance.UpdateRedType(RedId.Pass_SeasonBuyDailyTaskReward);
        Singleton<RedManager>.Instance.UpdateRedType(RedId.Pass_SeasonBuySeasonTaskReward);
        Singleton<RedManager>.Instance.UpdateRedType(RedId.Pass_SeasonBuyLevelReward);
        Singleton<RedManager>.Instance.UpdateRedType(RedId.Pass_SeasonBuyBattlePass);

    }

    // 整个红点都走这个判断更新的。
    private bool SeasonUpdateRed()
    {
        // A closed function hides the whole season red tree, whatever the sub-checks would say.
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Pass, false))
        {
            return false;
        }

        // The OR short-circuits, so the later checks, which query the config tables, run only when
        // the earlier ones are false.
        bool IsHasRed = SeasonBattlePassGetProHasRed()
            || SeasonBattlePassRewardHasRed()
            || SeasonBattlePassDailyTaskRewardHasRed()
            || SeasonBattlePassSeasonTaskRewardHasRed();
        return IsHasRed;
    }


    private bool SeasonBattlePassGetProHasRed()
    {
        int nowSvrTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
        PassTimeData passtime = GetSeasonNowPassTime();
        // Red only while the window is known (endTime nonzero), not yet over, the prompt is unread
        // and pro is not owned. For example, endTime 1000, now 999, unread and recharge id 0 gives
        // true.
        if (passtime != null && passtime.endTime != 0 && nowSvrTime <= passtime.endTime && GetSeasonBuyProPassRed() == false)
        {
            return !IsSeasonProBattlePass();
        }
        return false;
    }

    private bool SeasonBattlePassRewardHasRed()
    {
        bool IsHasRed = false;
        if (IsSeasonBattlePassFuncOpen())
        {
            // Scans every row of the reward table, counting only the levels the player has already
            // reached.
            List<IMeta> allConfig = Singleton<DaoManager>.Instance.QueryAll(DBName.PassRewardDB);

            for (int configIndex = 0; configIndex < allConfig.Count; configIndex++)
            {
                int configLevel = ((PassRewardMeta)allConfig[configIndex]).Level;

                Dictionary<int, int> normalGetedRewards = _seasonBattlePassData.BattlePassNormalGetedRewards;
                Dictionary<int, int> proGetedRewards = _seasonBattlePassData.BattlePassProGetedRewards;

                // A reached level is red when its normal reward is unclaimed, or when pro is owned
                // and its pro reward is unclaimed. For example, at level 5 with normal claims
                // {1,2,3}, a row for level 4 makes this true.
                if (configLevel <= GetSeasonNowPassLevel())
                {
                    if ((normalGetedRewards.ContainsKey(configLevel) == false))
                    {
                        IsHasRed = true;
                        break;
                    }
                    if ((IsSeasonProBattlePass() == true && proGetedRewards.ContainsKey(configLevel) == false))
                    {
                        IsHasRed = true;
                        break;
                    }
                }
            }
        }


        return IsHasRed;
    }

    private bool SeasonBattlePassDailyTaskRewardHasRed()
    {
        bool IsHasRed = false;

        int nowSvrTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
        PassTimeData passtime = GetSeasonNowPassTime();
        // IsSeasonBattlePassFuncOpen is tested first, so the max-level lookup, which reads the
        // config ID, runs only when a config exists. A closed pass counts as max level and shows
        // no task red.
        bool IsMaxLevel = !IsSeasonBattlePassFuncOpen() || GetIsSeasonBattlePassMaxLevel();

        // Once the server time passes endTime, no task red point shows.
        if (nowSvrTime <= passtime.endTime && !IsMaxLevel)
        {
            List<PassPortTaskData> taskList = GetSeasonBattlePassTaskList();
            for (int index = 0; index < taskList.Count; index++)
            {
                PassPortTaskData netTaskData = taskList[index];
                // Task rows are keyed by pass type, task id and current config ID, and tasks
                // without a row are skipped.
                long passTaskCfgId = PassTaskDao.ConvertId(EnumBattlePass.Season, netTaskData.Id, GetSeasonNowPassConfig().ID);
                PassTaskMeta taskData = Singleton<DaoManager>.Instance.Query(DBName.PassTaskDB, passTaskCfgId, true) as PassTaskMeta;

                if (taskData == null)
                {
                    continue;
                }

                // Red when progress has reached the configured Num, the Geted flag is not 1, and
                // the row's TaskType is 1.
                if (netTaskData.Value >= taskData.Num && (netTaskData.Geted != 1 && taskData.TaskType == 1))
                {
                    IsHasRed = true;
                    break;
                }
            }

        }


        return IsHasRed;

    }

    private bool SeasonBattlePassSeasonTaskRewardHasRed()
    {
        bool IsHasRed = false;

        int nowSvrTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
        PassTimeData passtime = GetSeasonNowPassTime();
        bool IsMaxLevel = !IsSeasonBattlePassFuncOpen() || GetIsSeasonBattlePassMaxLevel();
        // Same time and max-level guard as the daily-task check.
        if (nowSvrTime <= passtime.endTime && !IsMaxLevel)
        {
            List<PassPortTaskData> taskList = GetSeasonBattlePassTaskList();
            for (int index = 0; index < taskList.Count; index++)
            {
                PassPortTaskData netTaskData = taskList[index];
                long passTaskCfgId = PassTaskDao.ConvertId(EnumBattlePass.Season, netTaskData.Id, GetSeasonNowPassConfig().ID);
                PassTaskMeta taskData = Singleton<DaoManager>.Instance.Query(DBName.PassTaskDB, passTaskCfgId, true) as PassTaskMeta;

                if (taskData == null)
                {
                    continue;
                }

                // Same test as the daily-task check, but it matches rows whose TaskType is 3.
                if (netTaskData.Value >= taskData.Num && (netTaskData.Geted != 1 && taskData.TaskType == 3))
                {
                    IsHasRed = true;
                    break;
                }
            }

        }


        return IsHasRed;

    }

    public int GetActivityNowPassEndTime()
    {
        // Returns 0 while no activity config has been pushed, because the data starts with a
        // zeroed window.
        return _activityBattlePassData.NowPassTime.endTime;
    }

    public int GetActivityNowPassLevel()
    {
        return _activityBattlePassData.NowPassLevel;
    }

    public bool GetIsActivityBattlePassMaxLevel()
    {
        int NowPassLevel = GetActivityNowPassLevel();
        // Same rule as GetIsSeasonBattlePassMaxLevel with an Activity key, so it also needs a
        // non-null activity config.
        long cfgId = PassControlDao.ConvertId(EnumBattlePass.Activity, GetActivityNowPassConfig().ID);
        PassRewardDao dao = Singleton<DaoManager>.Instance.GetDao(DBName.PassRewardDB) as PassRewardDao;
        return NowPassLevel >= dao.activityIdCount[cfgId];
    }

    public int GetActivityNowPassExp()
    {
        return _activityBattlePassData.NowPassExp;
    }

    public PassTimeData GetActivityNowPassTime()
    {
        return _activityBattlePassData.NowPassTime;
    }

    public List<PassPortTaskData> GetActivityBattlePassTaskList()
    {
        return _activityBattlePassData.BattlePassTaskList;
    }

    public bool IsActivityProBattlePass()
    {
        // Any recharge id above zero counts as owning the activity pro pass.
        return _activityBattlePassData.BattlePassRechargeId > 0;
    }

    public bool GetActivityBuyProPassRed()
    {
        return _activityBattlePassData.IsReadBuyPro;
    }

    public void SetActivityBuyProPassRed(bool isRead)
    {
        // Marks the activity buy-pro prompt as read, then has RedManager re-evaluate that red
        // point, which now returns false.
        _activityBattlePassData.IsReadBuyPro = isRead == true ? true : true;
        Singleton<RedManager>.Instance.UpdateRedType(RedId.Pass_ActivityBuyBattlePass);
    }

    public bool IsActivityBattlePassFuncOpen()
    {
        PassControlMeta passConfig = GetActivityNowPassConfig();

        bool isOpen = false;
        // Open only with a set config whose ID is positive.
        if (passConfig != null && passConfig.ID > 0)
        {
            isOpen = true;
        }
        return isOpen;
    }

    public PassControlMeta GetActivityNowPassConfig()
    {
        return _activityBattlePassData.NowPassCfg;
    }

    public PassPortTaskData GetActivityTaskStatus(int taskId)
    {
        return _activityBattlePassData.GetTaskStatus(taskId);
    }

    public int GetActivityNormalRewardStatus(int level)
    {
        return _activityBattlePassData.GetNormalRewardStatus(level);
    }

    public int GetActivityProRewardStatus(int level)
    {
        return _activityBattlePassData.GetProRewardStatus(level);
    }

    // 购买等级和经验的返回处理
    public void OnActivityBuyPassExpAck(int level, int exp)
    {
        // The server values replace the local activity level and exp directly.
        _activityBattlePassData.NowPassLevel = level;
        _activityBattlePassData.NowPassExp = exp;
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.BattlePassRefresh, null);
        NotiftActivityUpdateRed();
    }

    // 领取等级奖励返回处理
    public void OnActivityGetPassRewardAck(BattlePassRewardType rewardType, int level, RepeatedField<PassPortRewardUnit> reward, RepeatedField<PassPortRewardUnit> superReward)
    {
        // Claims are added to the activity claimed sets rather than replacing them.
        _activityBattlePassData.SetPassGetedRewards(rewardType, level, reward, superReward);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.BattlePassRefresh, null);
        NotiftActivityUpdateRed();
    }

    // 领取任务奖励返回处理
    public void OnActivityGetTaskRewardAck(int level, int exp, int taskId)
    {
        _activityBattlePassData.SetGetTaskReward(level, exp, taskId);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.BattlePassRefresh, null);
        NotiftActivityUpdateRed();

    }

    // 通行证数据修改推送
    public void OnActivityPassDataNtf(PassPortData proto)
    {
        // Skipped inside SetPassData while no activity config is set, but the refresh and red
        // updates still run.
        _activityBattlePassData.SetPassData(proto);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.BattlePassRefresh, null);
        NotiftActivityUpdateRed();

    }

    // 通行证活动配置推送
    public void OnActivityPassConfigDataNtf(PassPortConfig proto)
    {
        // The activity config row is looked up with EnumBattlePass.Activity as the pass type.
        _activityBattlePassData.OnPassConfigDataNtf(proto, EnumBattlePass.Activity);

        // 这个会刷新一些icon是否开启、
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.BattlePassRefresh, null);
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.MAIN_VIEW_CHECKICON, null);
        // Evaluates the activity top-level check directly instead of going through
        // NotiftActivityUpdateRed.
        ActivityUpdateRed();
    }

    private void NotiftActivityUpdateRed()
    {
        // Uses the ActivityPass function id, the same one ActivityUpdateRed checks first.
        Singleton<FunOpenManager>.Instance.UpdateFunOpenInfo(EnumFunctionId.ActivityPass, false, true);

        Singleton<RedManager>.Instance.UpdateRedType(RedId.Pass_ActivityUpdate);
        Singleton<RedManager>.Instance.UpdateRedType(RedId.Pass_ActivityBuyDailyTaskReward);
        Singleton<RedManager>.Instance.UpdateRedType(RedId.Pass_ActivityBuySeasonTaskReward);
        Singleton<RedManager>.Instance.UpdateRedType(RedId.Pass_ActivityBuyLevelReward);
        Singleton<RedManager>.Instance.UpdateRedType(RedId.Pass_ActivityBuyBattlePass);

    }

    // 整个红点都走这个判断更新的。
    private bool ActivityUpdateRed()
    {
        // A closed ActivityPass function hides the whole activity red tree.
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.ActivityPass, false))
        {
            return false;
        }

        // The OR short-circuits, so the table-querying checks run only when the earlier ones are
        // false.
        bool IsHasRed = ActivityBattlePassGetProHasRed()
            || ActivityBattlePassRewardHasRed()
            || ActivityBattlePassDailyTaskRewardHasRed()
            || ActivityBattlePassSeasonTaskRewardHasRed();
        return IsHasRed;
    }


    private bool ActivityBattlePassGetProHasRed()
    {
        int nowSvrTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
        PassTimeData passtime = GetActivityNowPassTime();
        // Red only while the activity window is known and not over, the prompt is unread, and pro
        // is not owned.
        if (passtime != null && passtime.endTime != 0 && nowSvrTime <= passtime.endTime && GetActivityBuyProPassRed() == false)
        {
            return !IsActivityProBattlePass();
        }
        return false;
    }

    private bool ActivityBattlePassRewardHasRed()
    {
        bool IsHasRed = false;
        if (IsActivityBattlePassFuncOpen())
        {
            List<IMeta> allConfig = Singleton<DaoManager>.Instance.QueryAll(DBName.PassRewardDB);

            for (int configIndex = 0; configIndex < allConfig.Count; configIndex++)
            {
                int configLevel = ((PassRewardMeta)allConfig[configIndex]).Level;

                Dictionary<int, int> normalGetedRewards = _activityBattlePassData.BattlePassNormalGetedRewards;
                Dictionary<int, int> proGetedRewards = _activityBattlePassData.BattlePassProGetedRewards;

                // A reached level is red when its normal reward is unclaimed, or when pro is owned
                // and its pro reward is unclaimed.
                if (configLevel <= GetActivityNowPassLevel())
                {
                    if ((normalGetedRewards.ContainsKey(configLevel) == false))
                    {
                        IsHasRed = true;
                        break;
                    }
                    if ((IsActivityProBattlePass() == true && proGetedRewards.ContainsKey(configLevel) == false))
                    {
                        IsHasRed = true;
                        break;
                    }
                }
            }
        }


        return IsHasRed;
    }

    private bool ActivityBattlePassDailyTaskRewardHasRed()
    {
        bool IsHasRed = false;

        int nowSvrTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
        PassTimeData passtime = GetActivityNowPassTime();
        // The open test comes first so that GetIsActivityBattlePassMaxLevel never reads a null
        // config.
        bool IsMaxLevel = !IsActivityBattlePassFuncOpen() || GetIsActivityBattlePassMaxLevel();

        if (nowSvrTime <= passtime.endTime && !IsMaxLevel)
        {
            List<PassPortTaskData> taskList = GetActivityBattlePassTaskList();
            for (int index = 0; index < taskList.Count; index++)
            {
                PassPortTaskData netTaskData = taskList[index];
                // Task rows are looked up with the Activity pass type and the current activity
                // config ID.
                long passTaskCfgId = PassTaskDao.ConvertId(EnumBattlePass.Activity, netTaskData.Id, GetActivityNowPassConfig().ID);
                PassTaskMeta taskData = Singleton<DaoManager>.Instance.Query(DBName.PassTaskDB, passTaskCfgId, true) as PassTaskMeta;

                if (taskData == null)
                {
                    continue;
                }

                // Red when progress has reached Num, the Geted flag is not 1, and TaskType is 1.
                if (netTaskData.Value >= taskData.Num && (netTaskData.Geted != 1 && taskData.TaskType == 1))
                {
                    IsHasRed = true;
                    break;
                }
            }

        }


        return IsHasRed;

    }

    private bool ActivityBattlePassSeasonTaskRewardHasRed()
    {
        bool IsHasRed = false;

        int nowSvrTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
        PassTimeData passtime = GetActivityNowPassTime();
        // Same guard as the activity daily-task check: the pass must be open and below max level.
        bool IsMaxLevel = !IsActivityBattlePassFuncOpen() || GetIsActivityBattlePassMaxLevel();
        if (nowSvrTime <= passtime.endTime && !IsMaxLevel)
        {
            List<PassPortTaskData> taskList = GetActivityBattlePassTaskList();
            for (int index = 0; index < taskList.Count; index++)
            {
                PassPortTaskData netTaskData = taskList[index];
                long passTaskCfgId = PassTaskDao.ConvertId(EnumBattlePass.Activity, netTaskData.Id, GetActivityNowPassConfig().ID);
                PassTaskMeta taskData = Singleton<DaoManager>.Instance.Query(DBName.PassTaskDB, passTaskCfgId, true) as PassTaskMeta;

                if (taskData == null)
                {
                    continue;
                }

                // Same test as the activity daily-task check, but it matches rows whose TaskType
                // is 3.
                if (netTaskData.Value >= taskData.Num && (netTaskData.Geted != 1 && taskData.TaskType == 3))
                {
                    IsHasRed = true;
                    break;
                }
            }

        }


        return IsHasRed;

    }
}
