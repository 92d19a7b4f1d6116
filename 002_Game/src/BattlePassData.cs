/*
 * Holds the client-side state of one battle pass: its config row and time window from a config
 * push, the level and exp, the pro recharge id, the task list, and the levels whose normal and pro
 * rewards have been claimed. OnPassConfigDataNtf has to run first, because SetPassData ignores any
 * data push while no config is set. Later acks change the state in place through
 * SetPassGetedRewards, SetPassGetedReward and SetGetTaskReward. The getters then read it back by
 * task id or by reward level. Both reward dictionaries store each claimed level as both key and
 * value, so they work as sets.
 */
using static Constant;
using Google.Protobuf.Collections;
using System.Collections.Generic;

public class BattlePassData
{
    /// <summary>
    /// Null until a config push with a nonzero id arrives, and set back to null when a later push
    /// carries id 0.
    /// </summary>
    public PassControlMeta NowPassCfg;

    /// <summary>
    /// Starts as a zeroed window. Every assignment in this class stores a new instance, so callers
    /// reading endTime do not need a null check.
    /// </summary>
    public PassTimeData NowPassTime = new PassTimeData();



    public int NowPassLevel;

    public int NowPassExp;

    public Dictionary<int, int> BattlePassNormalGetedRewards = new Dictionary<int, int>();

    public Dictionary<int, int> BattlePassProGetedRewards = new Dictionary<int, int>();

    /// <summary>
    /// A value above zero means the pro pass has been bought; the model's IsSeasonProBattlePass and
    /// IsActivityProBattlePass read it this way.
    /// </summary>
    public int BattlePassRechargeId;

    /// <summary>
    /// Once this is true, the buy-pass red point stays off.
    /// </summary>
    public bool IsReadBuyPro = false;

    public void SetPassData(NetCmd.PassPortData proto)
    {

        // With no config set, the whole push is skipped, so data that arrives before
        // OnPassConfigDataNtf is lost.
        if (NowPassCfg == null)
        {
            return;
        }

        // AllData replaces everything, BaseData replaces only level, exp and recharge id, and
        // TaskData replaces only the task list. Any other type leaves the state unchanged.
        PassPortDataOptType dataOptType = (PassPortDataOptType)proto.Type;
        if (PassPortDataOptType.AllData == dataOptType)
        {
            NowPassLevel = proto.Level;
            NowPassExp = proto.Exp;
            BattlePassRechargeId = proto.Rechargeid;
            BattlePassTaskList.Clear();
            for (int taskIndex = 0; taskIndex < proto.Task.Count; taskIndex++)
            {
                // Tasks with an id of 0 or less are dropped, so GetTaskStatus can never return
                // them.
                if (proto.Task[taskIndex].Id > 0)
                {
                    BattlePassTaskList.Add(proto.Task[taskIndex]);
                }

            }
            // Both claimed sets are rebuilt from scratch, and levels of 0 or less are skipped.
            // Dictionary.Add throws if the same level appears twice in one list.
            BattlePassNormalGetedRewards.Clear();
            BattlePassProGetedRewards.Clear();
            for (int normalRewardIndex = 0; normalRewardIndex < proto.Reward.Count; normalRewardIndex++)
            {
                int level = proto.Reward[normalRewardIndex].Level;
                if (level > 0)
                {
                    BattlePassNormalGetedRewards.Add(level, level);
                }
            }
            for (int proRewardIndex = 0; proRewardIndex < proto.Superreward.Count; proRewardIndex++)
            {
                int level = proto.Superreward[proRewardIndex].Level;
                if (level > 0)
                {
                    BattlePassProGetedRewards.Add(level, level);
                }
            }
        }
        else if (PassPortDataOptType.BaseData == dataOptType)
        {
            NowPassLevel = proto.Level;
            NowPassExp = proto.Exp;
            BattlePassRechargeId = proto.Rechargeid;
        }
        else if (PassPortDataOptType.TaskData == dataOptType)
        {
            BattlePassTaskList.Clear();
            for (int taskIndex = 0; taskIndex < proto.Task.Count; taskIndex++)
            {
                if (proto.Task[taskIndex].Id > 0)
                {
                    BattlePassTaskList.Add(proto.Task[taskIndex]);
                }

            }

        }
    }

    public void OnPassConfigDataNtf(NetCmd.PassPortConfig proto, EnumBattlePass passType)
    {
        int passConfigId = proto.Id;
        int passConfigStartTime = proto.Starttime;
        int passConfigEndTime = proto.Endtime;
        // Getendtime is used only by the date-based time types; the open-day branch sets
        // getEndTime equal to the end time instead.
        int passConfigSuperEndTime = proto.Getendtime;

        PassTimeData passTimeData;

        // A zero id clears the config and all three times. The model then reports the pass as
        // closed, and its buy-pass red check returns false because endTime is 0.
        if (passConfigId == 0)    // 没有开
        {
            NowPassCfg = null;

            passTimeData = new PassTimeData();
            passTimeData.startTime = 0;
            passTimeData.endTime = 0;
            passTimeData.getEndTime = 0;

            NowPassTime = passTimeData;

            return;
        }

        // The row key comes from PassControlDao.ConvertId, built from the pass type and the pushed
        // id.
        NowPassCfg = Singleton<DaoManager>.Instance.Query(DBName.PassControlDB, PassControlDao.ConvertId(passType, passConfigId), true) as PassControlMeta;

        passTimeData = new PassTimeData();

        if (NowPassCfg.Timetype == EnumTimeType.SeasonDay || NowPassCfg.Timetype == EnumTimeType.DateTime)
        {
            // ConvertActivityOpenTime rewrites start and end in place from the config's time
            // value; the proto times are only its starting values.
            Singleton<TimeManager>.Instance.ConvertActivityOpenTime(NowPassCfg.Timetype, NowPassCfg.Timevalue, ref passConfigStartTime, ref passConfigEndTime);
            passTimeData.startTime = passConfigStartTime;
            passTimeData.endTime = passConfigEndTime;
            passTimeData.getEndTime = passConfigSuperEndTime;
        }
        else // 按开服天数
        {
            // Stay days count the open day as day 1 and include both ends. For example, with
            // StayDay [3, 10] and open-day time T, start is T + 2 × 86400 and end is T + 10 ×
            // 86400.
            passConfigStartTime = (NowPassCfg.StayDay[0] - 1) * 86400 + Singleton<TimeManager>.Instance.GetServerOpenDayTime();
            passConfigEndTime = NowPassCfg.StayDay[1] * 86400 + Singleton<TimeManager>.Instance.GetServerOpenDayTime();

            passTimeData.startTime = passConfigStartTime;
            passTimeData.endTime = passConfigEndTime;
            passTimeData.getEndTime = passConfigEndTime;

        }

        NowPassTime = passTimeData;
    }

    /// <summary>
    /// With All, both lists are merged into the claimed sets without clearing them first, levels of
    /// 0 or less are skipped, and the level argument is not used. Any other type records just that
    /// one level.
    /// </summary>
    public void SetPassGetedRewards(BattlePassRewardType rewardType, int level, RepeatedField<NetCmd.PassPortRewardUnit> reward, RepeatedField<NetCmd.PassPortRewardUnit> superReward)
    {

        if (rewardType == BattlePassRewardType.All)
        {
            for (int rewardIndex = 0; rewardIndex < reward.Count; rewardIndex++)
            {
                NetCmd.PassPortRewardUnit unitReward = reward[rewardIndex];
                if (unitReward.Level > 0)
                {
                    SetPassGetedReward(BattlePassRewardType.Normal, unitReward.Level);
                }
            }
            for (int rewardIndex = 0; rewardIndex < superReward.Count; rewardIndex++)
            {
                NetCmd.PassPortRewardUnit unitReward = superReward[rewardIndex];
                if (unitReward.Level > 0)
                {
                    SetPassGetedReward(BattlePassRewardType.Pro, unitReward.Level);
                }
            }

        }
        else
        {
            SetPassGetedReward(rewardType, level);
        }
    }

    /// <summary>
    /// Recording a level that is already claimed leaves the set unchanged, and reward types other
    /// than Normal and Pro are ignored.
    /// </summary>
    public void SetPassGetedReward(BattlePassRewardType rewardType, int level)
    {
        if (rewardType == BattlePassRewardType.Normal)
        {
            if (BattlePassNormalGetedRewards.ContainsKey(level) == false)
            {
                BattlePassNormalGetedRewards.Add(level, level);
            }
            else
            {
                BattlePassNormalGetedRewards[level] = level;
            }
        }
        else if (rewardType == BattlePassRewardType.Pro)
        {
            if (BattlePassProGetedRewards.ContainsKey(level) == false)
            {
                BattlePassProGetedRewards.Add(level, level);
            }
            else
            {
                BattlePassProGetedRewards[level] = level;
            }
        }

    }

    /// <summary>
    /// Overwrites level and exp with the server values, then marks the first task with this id as
    /// Complete by changing the task object held in the list. An unknown id changes only level and
    /// exp.
    /// </summary>
    public void SetGetTaskReward(int level, int exp, int taskId)
    {
        NowPassLevel = level;
        NowPassExp = exp;
        for (int taskIndex = 0; taskIndex < BattlePassTaskList.Count; taskIndex++)
        {
            NetCmd.PassPortTaskData netTaskData = BattlePassTaskList[taskIndex];
            if (netTaskData.Id == taskId)
            {
                netTaskData.Geted = (int)PassTaskStatus.Complete;
                break;
            }
        }
    }

    /// <summary>
    /// Linear scan that returns the first task with this id, or null when none matches.
    /// </summary>
    public NetCmd.PassPortTaskData GetTaskStatus(int taskId)
    {

        NetCmd.PassPortTaskData netTaskData = null;
        for (int taskIndex = 0; taskIndex < BattlePassTaskList.Count; taskIndex++)
        {
            if (BattlePassTaskList[taskIndex].Id == taskId)
            {
                netTaskData = BattlePassTaskList[taskIndex];
                break;
            }
        }

        return netTaskData;
    }
    public List<NetCmd.PassPortTaskData> BattlePassTaskList = new List<NetCmd.PassPortTaskData>();

    /// <summary>
    /// Returns BattlePassRewardStatus.Locked as an int when the level is unclaimed, and the level
    /// number itself otherwise. For example, level 7 returns 7 once it has been claimed.
    /// </summary>
    public int GetNormalRewardStatus(int level)
    {
        int status = (int)BattlePassRewardStatus.Locked;
        if (BattlePassNormalGetedRewards.ContainsKey(level) == true)
        {
            status = level;
        }
        return status;
    }

    /// <summary>
    /// Same rule as GetNormalRewardStatus, read from the pro claimed set.
    /// </summary>
    public int GetProRewardStatus(int level)
    {
        int status = (int)BattlePassRewardStatus.Locked;
        if (BattlePassProGetedRewards.ContainsKey(level) == true)
        {
            status = level;
        }
        return status;
    }

}
