/*
 * Holds the client's copy of the war-order state pushed by the server and answers red-point
 * queries from it. Init calls Reset, routes S_WAR_ORDER_DATA to OnStageDatas and registers
 * BagStageTabRed with RedManager. Each push rebuilds the task and purchase tables from scratch,
 * stores the daily flag, then asks RedManager to re-evaluate and broadcasts StageUpdate. The
 * red-point checks compare the hero's Attr_WarOrderLevel with StageTargetDB rows and the cached
 * tasks. The Send methods only build and send requests.
 */
using Google.Protobuf;
using NetCmd;
using System.Collections.Generic;
using UnityEngine;



public class StageModule : Singleton<StageModule>
{
    #region 战令
    public enum TaskPassState
    {
        Passed = 1,
        Passing = 2,
        PassWill = 3,
    }
    public enum StageTask
    {
        Score = 1,
        PetSkill = 101,
        PetAwake = 102,
        AwakeAttri = 103,
        PetLevel = 104,
        PetFriend = 105,
        PetEyeLevel = 106,
        Strength = 107,
        StrengthLevel = 108,
        Jigsaw = 109,
        JigsawAttri = 110,
        WearEquip = 111,
        ActiveEquip = 112,
        InlayGem = 113,
        GemResonance = 114,
        UseBook = 115,
        BookCardID = 116,
        BookCard = 117,
        KillMonster = 118,
        BookAttri = 119,
    }
    /// <summary>
    /// Copied from the server's DayState; any value above 0 counts as the daily reward being taken.
    /// </summary>
    int IsDailyRewarded { get; set; }
    /// <summary>
    /// Tasks from the latest push keyed by TaskId; if a push repeats an id, the first entry is
    /// kept.
    /// </summary>
    Dictionary<int, WarOrderTask> taskDict;
    /// <summary>
    /// Purchase records from the latest push keyed by level; the first record for a repeated level
    /// is kept.
    /// </summary>
    Dictionary<int, WarOrderAwardList> buySateDic;
    List<IMeta> allStage;
    /// <summary>
    /// Row count of StageTargetDB. It is filled only when BagStageTabRed runs, and Reset sets it
    /// back to 0.
    /// </summary>
    int max = 0;

    public override void Dispose()
    {
    }
    public override void Init()
    {
        // Reset runs before any listener is registered, so the dictionaries exist before a push or
        // a red-point query uses them.
        Reset();
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_WAR_ORDER_DATA, OnStageDatas);
        Singleton<RedManager>.Instance.AddRedPointFun((int)EnumFunctionId.Stage, BagStageTabRed, EnumFunctionId.Stage);
    }
    public void Reset()
    {
        IsDailyRewarded = 0;
        taskDict = new Dictionary<int, WarOrderTask>();
        buySateDic = new Dictionary<int, WarOrderAwardList>();
        allStage = new List<IMeta>();
        max = 0;
    }
    /// <summary>
    /// Re-reads StageTargetDB on every call and checks levels 0 to max - 2; with 5 rows that is
    /// levels 0 through 3. A daily red makes the first iteration return true, but with 0 or 1 rows
    /// the loop never runs, so the result is false even then.
    /// </summary>
    bool BagStageTabRed()
    {
        if (!Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Stage ,false))
        {
            return false;
        }
        bool dailyRed = IsDailyRed();
        allStage = Singleton<DaoManager>.Instance.QueryAll(DBName.StageTargetDB);
        max = allStage.Count;
        for (int i = 0; i < max - 1; i++)
        {
            if (StageTabRed(i) || dailyRed)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 获取Tab切换页签 红点
    /// </summary>
    /// <returns></returns>
    public bool StageTabRed(int level)
    {
        // Both checks return false unless level equals the hero's current war-order level.
        bool task = IsTaskRed(level);
        bool curStage = IsCurStageRed(level);
        return task || curStage;
    }
    /// <summary>
    /// 获取冲级红点
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    bool IsStageBuyRed(int level)
    {
        // True only when level is at or below the current war-order level, that level has no
        // purchase flag, and YuanBao covers the price.
        int cur = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WarOrderLevel);
        if (level > cur)
        {
            return false;
        }
        //获取遍历到的冲级数据
        if (StageBuyIsGet(level) == 0 && level <= cur)
        {
            //获取玩家钻石
            int YuanBao = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_YuanBao);
            StageTargetMeta meta = Singleton<DaoManager>.Instance.Query(DBName.StageTargetDB, level) as StageTargetMeta;
            int price = 0;
            //检查所需钻石
            if (meta.NeedPoint != "" || !string.IsNullOrEmpty(meta.NeedPoint))
            {
                // The price is the second ':' field of NeedPoint, so "a:300" gives 300. An empty
                // NeedPoint leaves the price at 0.
                price = int.Parse(meta.NeedPoint.Split(":")[1]);
            }
            if (YuanBao < price)//钻石不够
            {                
                return false;
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// 1：购买了此档位 0：未购买此档位
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    int StageBuyIsGet(int level)
    {
        // A level with no record reads as 0 (not bought); otherwise the server's Flag is returned
        // as is.
        if (!buySateDic.ContainsKey(level))
        {
            return 0;
        }
        return buySateDic[level].Flag;
    }
    /// <summary>
    /// 获取主页面战令任务完成可跳级红点
    /// </summary>
    /// <returns></returns>
    bool IsCurStageRed(int level)
    {
        int cur = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WarOrderLevel);
        if (level != cur)
        {
            return false;
        }
        return IsStageUp();
    }
    /// <summary>
    /// 本级任务是否完成 -- 是否可达成条件跳级
    /// </summary>
    /// <returns></returns>
    public bool IsStageUp()
    {
        // Checks the requirements of the row for cur + 1. Example: cur 3, row 4 needs level 20 and
        // reputation 50; hero level 25 with fame 60 gives true. If no row exists for cur + 1, the
        // result is false.
        int cur = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WarOrderLevel);
        if (cur > max)
        {
            return false;
        }

        StageTargetMeta nextMeta = Singleton<DaoManager>.Instance.Query(DBName.StageTargetDB, cur + 1, false) as StageTargetMeta;
        if (nextMeta == null)
        {
            return false;
        }
        int lv = Singleton<HeroModel>.Instance.GetLevel();
        int needLv = nextMeta.NeedLevel;
        if (lv < needLv)//等级条件不够
        {
            return false;
        }
        // Fame is summed over every completed task in the cache, not only the current level's
        // tasks.
        int curFame = GetCurFame();
        int needFame = nextMeta.NeedReputation;
        if (curFame < needFame)//声望数不够
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 获取当前声望
    /// </summary>
    /// <returns></returns>
    public int GetCurFame()
    {
        // Adds the Reputation of each cached task with State 1. Two such tasks worth "10" and "15"
        // give 25, and State 0 tasks add nothing. int.Parse throws if Reputation is not a plain
        // integer.
        int fame = 0;
        foreach (var task in taskDict)
        {
            //奖励任务已完成
            if (task.Value != null && task.Value.State == 1)
            {
                StageTaskMeta stageTaskMeta = null;
                stageTaskMeta = Singleton<DaoManager>.Instance.Query(DBName.StageTaskDB, task.Value.TaskId) as StageTaskMeta;
                fame += int.Parse(stageTaskMeta.Reputation);
            }
        }
        return fame;
    }
    /// <summary>
    /// 是否有任务完成领奖的红点
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    bool IsTaskRed(int level)
    {
        // Only the current level can show this red. It is true when any task has State 0 and
        // CurValue at or above MaxValue.
        int cur = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WarOrderLevel);
        if (level < cur || level > cur)
        {
            return false;
        }

        if (taskDict.Count == 0)
        {
            return false;
        }

        foreach (var task in taskDict)
        {
            WarOrderTask wot = task.Value;

            if (wot != null && wot.State == 0 && wot.CurValue >= wot.MaxValue)
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// 获取跳转每日红点
    /// </summary>
    /// <returns></returns>
    public bool IsDailyRed()
    {
        // True only when the daily reward is not yet taken and the war-order level is at least 2.
        // Level 1 gives false; level 3 with IsDailyRewarded 0 gives true.
        int warOrderLevel = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WarOrderLevel);
        bool isGet = StageDailyRewardIsGet();
        return !(isGet || warOrderLevel < 2);
    }
    /// <summary>
    /// 检查每日奖励
    /// </summary>
    /// <returns></returns>
    public bool StageDailyRewardIsGet()
    {
        //可领取
        return IsDailyRewarded > 0;
    }
    /// <summary>
    /// 获取任务本地数据
    /// </summary>
    /// <returns></returns>
    public List<WarOrderTask> GetStageTaskList()
    {
        // Returns a new list, so callers can reorder it without touching the cache. It is sorted
        // by State ascending, then TaskId ascending: (State 1, id 5), (State 0, id 9), (State 0,
        // id 2) becomes ids 2, 9, 5.
        List<WarOrderTask> taskList = new List<WarOrderTask>();
        foreach (var task in taskDict)
        {
            if (task.Value != null)
            {
                taskList.Add(task.Value);
            }
        }
        taskList.Sort((WarOrderTask a, WarOrderTask b) =>
        {
            if (a.State == b.State)
            {
                return a.TaskId < b.TaskId ? -1 : 1;
            }
            else
            {
                return a.State < b.State ? -1 : 1;
            }
        });
        return taskList;
    }
    /// <summary>
    /// 获取冲级购买状态
    /// </summary>
    /// <returns></returns>
    public WarOrderAwardList GetStateBuyState(int level)
    {
        // Returns null when no purchase record exists for the level.
        if (buySateDic.ContainsKey(level))
        {
            return buySateDic[level];
        }
        return null;
    }
    /// <summary>
    /// 通过任务id获取任务数据
    /// </summary>
    /// <param name="taskId"></param>
    /// <returns></returns>
    public WarOrderTask GetTaskData(int taskId)
    {
        // Returns null when the task id is not in the latest push.
        if (taskDict.ContainsKey(taskId))
        {
            return taskDict[taskId];
        }
        return null;
    }
    /// <summary>
    /// 领取战令奖励
    /// </summary>
    /// <param name="type">1冲级奖励 2每级</param>
    /// <param name="level"></param>
    public void SendGetReward(int type, int level)
    {
        // Only sends the request; no local state changes here.
        Debug.Log($"public void SendGetReward type:{type} level:{level}");
        NetCmd.WarOrderReward msg = new NetCmd.WarOrderReward();
        msg.Type = type;
        msg.Level = level;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_RECEIVE_WAR_ORDER_GIF, msg);
    }
    /// <summary>
    /// 任务领取奖励
    /// </summary>
    /// <param name="taskId"></param>
    public void SendTaskReward(int taskId)
    {
        Debug.Log($"public void SendTaskReward taskId:{taskId}");
        NetCmd.WarOrderDoneTask msg = new NetCmd.WarOrderDoneTask();
        msg.TaskId = taskId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_COMPLETE_WAR_ORDER_TASK, msg);
    }
    /// <summary>
    /// 提升1级
    /// </summary>
    public void SendStageUp()
    {
        Debug.Log($"public void SendStageUp()");
        // This request carries no payload.
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_WAR_ORDER_UP_LEVEL);
    }
    /// <summary>
    /// 战令服务器数据
    /// </summary>
    /// <param name="message"></param>
    void OnStageDatas(IMessage message)
    {
        // Messages that are not WarOrderInfo are ignored. Both tables are cleared before the
        // rebuild, so entries missing from this push are dropped.
        Debug.Log($"private void OnStageDatas(IMessage message)");
        NetCmd.WarOrderInfo msg = message as NetCmd.WarOrderInfo;
        if (msg != null)
        {
            #region 任务字典
            taskDict.Clear();
            buySateDic.Clear();
            for (int i = 0; i < msg.TaskList.Count; i++)
            {
                WarOrderTask task = msg.TaskList[i];
                if (!taskDict.ContainsKey(task.TaskId))
                {
                    taskDict.Add(task.TaskId, task);
                }
            }
            #endregion
            #region 战令购买状态
            for (int i = 0; i < msg.BuyGiflist.Count; i++)
            {
                WarOrderAwardList all = msg.BuyGiflist[i];
                if (!buySateDic.ContainsKey(all.Level))
                {
                    buySateDic.Add(all.Level, all);
                }
            }
            #endregion
            IsDailyRewarded = msg.DayState;
            // The red update runs after the new state is stored, so BagStageTabRed sees the fresh
            // data.
            Singleton<RedManager>.Instance.UpdateRedType((int)EnumFunctionId.Stage);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.StageUpdate);
        }
    }
    /// <summary>
    /// 快速完成
    /// </summary>
    /// <param name="taskId"></param>
    public void SendQuickFinish(int taskId)
    {
        // Uses the same WarOrderDoneTask payload as SendTaskReward but a different command id.
        NetCmd.WarOrderDoneTask msg = new NetCmd.WarOrderDoneTask();
        msg.TaskId = taskId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_QUICK_FULFIL_WAR_ORDER_TASK, msg);
    }
    #endregion
}
