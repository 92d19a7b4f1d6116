/*
 * Keeps the client's list of bounty tasks and the completion and purchase counters sent by the
 * server, and wraps the quick-finish, refresh and buy-times requests. Init registers three proto
 * listeners and empties the list. ReceiveCurCompleteNum copies the counters from each finish-info
 * message. It then either rebuilds the list in random order, when a server task id is missing
 * locally, or updates status and TaskData in place, and always ends by broadcasting
 * REFRESH_BOUNTYTASK_EVENT. The quick-finish and buy replies only log their result.
 */
using System.Collections.Generic;
using Google.Protobuf;
using UnityEngine;

public class BountyTaskModule : Singleton<BountyTaskModule>
{
    /// <summary>
    /// Holds the tasks in display order; the order is set randomly on each rebuild and kept across
    /// in-place updates.
    /// </summary>
    private List<BountyTaskData> _bountyTaskDatas = new List<BountyTaskData>();
    /// <summary>
    /// Returns the list instance itself, so holders of it see later clears, rebuilds and updates.
    /// </summary>
    public List<BountyTaskData> bountyTaskDatas => _bountyTaskDatas;

    private int _maxCompleteNum;
    private int _curCompleteNum;
    private int _payNum;
    private int _freeNum;

    public int MaxCompleteNum
    {
        get
        {
            return _maxCompleteNum;
        }
        set
        {
            _maxCompleteNum = value;
        }
    }

    public int CurCompleteNum
    {
        get
        {
            return _curCompleteNum;
        }
        set
        {
            _curCompleteNum = value;
        }
    }

    public int PayNum
    {
        get
        {
            return _payNum;
        }
        set
        {
            _payNum = value;
        }
    }

    public int FreeNum
    {
        get
        {
            return _freeNum;
        }
        set
        {
            _freeNum = value;
        }
    }

    public override void Init()
    {
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_BOUNTYTASK_QUICKFINISH_RES, ReceiveTaskFinish);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_BOUNTYTASK_FINISHT_TIMES_RES, ReceiveCurCompleteNum);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_BOUNTYTASK_BUY_TIMES_RES, ReceiveBuyNum);
        // With the list empty, the first finish-info carrying any task id always takes the rebuild
        // path.
        Clear();
    }

    public void Reset()
    {
       
    }

    public override void Dispose()
    {
    
    }

    public void Clear()
    {
         _bountyTaskDatas.Clear();
    }

    private void ReceiveCurCompleteNum(IMessage obj)
    {
        NetCmd.BountyTaskFinishInfo info = (NetCmd.BountyTaskFinishInfo)obj;
        // Only server ids missing locally count as a change. With local {5,6,7} and server {5,6},
        // nothing is rebuilt and the list keeps three entries.
        bool isTaskIdChange = false;//悬赏任务id是否发生变化 //当前服务器下发的悬赏任务id集合和本地保存的悬赏任务id集合是否一致
        for (int i = 0; i < info.TaskIds.Count; ++i)
        {
            bool isStatus = false;
            for (int j = 0; j < _bountyTaskDatas.Count; ++j)
            {
                if (info.TaskIds[i].Id == _bountyTaskDatas[j].TaskData.TaskID)
                {
                    isStatus = true;
                    break;
                }
            }
            if (!isStatus)
            {
                isTaskIdChange = true;
                break;
            }
        }
        // Counters are copied before the list work, on both paths.
        CurCompleteNum = info.Times;
        MaxCompleteNum = info.AccessCnt;
        PayNum = info.PayCnt;
        FreeNum = info.FreeFresh;
        if (isTaskIdChange)//任务id有变化， _bountyTaskDatas 清空重新构建任务数据
        {
            _bountyTaskDatas.Clear();
            List<BountyTaskData> countList = new List<BountyTaskData>();
            BountyTaskData taskData;
            for (int i = 0; i < info.TaskIds.Count; ++i)
            {
                int taskId = info.TaskIds[i].Id;
                int taskStatus = info.TaskIds[i].Status;
                TaskData task;
                // For status 255 a fresh TaskData is always created; otherwise TaskModule's
                // existing one is used, and a new one is created only if none is found.
                if (taskStatus == 255)
                {
                    task = Singleton<TaskModule>.Instance.CreateTaskData(taskId, TaskSourceType.Normal);
                }
                else
                {
                    task = Singleton<TaskModule>.Instance.GetTaskDataById(taskId);
                }
                if (task == null) 
                {
                    task = Singleton<TaskModule>.Instance.CreateTaskData(taskId, TaskSourceType.Normal);
                }
                taskData = new BountyTaskData();
                taskData.TaskStatus = taskStatus;
                taskData.TaskData = task;
                countList.Add(taskData);
            }
            // len is captured once while countList shrinks. Each pass takes a random remaining
            // entry, since Unity's int Random.Range excludes the upper bound. With 3 entries the
            // indices drawn come from 0..2, then 0..1, then 0.
            for (int i = 0, len = countList.Count; i < len; i++)
            {
                var randomIndex = Random.Range(0, countList.Count);
                _bountyTaskDatas.Add(countList[randomIndex]);
                countList.RemoveAt(randomIndex);
            }
        }
        else
        {
            // Updates each matching entry in place by TaskID, stopping at the first match, so the
            // shuffled order is preserved.
            for (int i = 0; i < info.TaskIds.Count; ++i)
            {
                for (int j = 0; j < _bountyTaskDatas.Count; ++j)
                {
                    if (info.TaskIds[i].Id == _bountyTaskDatas[j].TaskData.TaskID)
                    {
                        BountyTaskData bountyData = _bountyTaskDatas[j];
                        int taskId = info.TaskIds[i].Id;
                        int taskStatus = info.TaskIds[i].Status;
                        TaskData task;
                        if (taskStatus == 255)
                        {
                            task = Singleton<TaskModule>.Instance.CreateTaskData(taskId, TaskSourceType.Normal);
                        }
                        else
                        {
                            task = Singleton<TaskModule>.Instance.GetTaskDataById(taskId);
                        }
                        if (task == null) 
                        {
                            task = Singleton<TaskModule>.Instance.CreateTaskData(taskId, TaskSourceType.Normal);
                        }
                        bountyData.TaskStatus = taskStatus;
                        bountyData.TaskData = task;
                        break;
                    }
                }
            }
        }
        // Broadcast on every finish-info, whether or not anything changed.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.REFRESH_BOUNTYTASK_EVENT);
    }

    /// <summary>
    /// 快速完成悬赏任务
    /// </summary>
    /// <param name="taskId"></param>
    public void SendQuickFinish(int taskId)
    {
        NetCmd.BountyTaskQuickFinish sendToServer = new NetCmd.BountyTaskQuickFinish();
        sendToServer.TaskId = taskId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_BOUNTYTASK_QUICKFINISH_REQ, sendToServer);
    }
    private void ReceiveTaskFinish(IMessage obj)
    {
        // Res 0 is success; either way this handler only logs and changes no state.
        if (((NetCmd.BountyTaskQuickFinish)obj).Res == 0)
        {
            Logger.LogDebug("快速完成悬赏任务成功");
            return;
        }
        Logger.LogDebug("快速完成悬赏任务失败");
    }

    /// <summary>
    /// 任务刷新
    /// </summary>
    public void SendTaskRefresh()
    {
        // Sends the command with no message body.
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_BOUNTYTASK_REFRESH_REQ);
    }

    /// <summary>
    /// 购买
    /// </summary>
    public void SendBuyNum()
    {
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_BOUNTYTASK_BUY_TIMES_REQ);
    }
    private void ReceiveBuyNum(IMessage obj)
    {
        NetCmd.BuyBountyTaskTimesAck info = (NetCmd.BuyBountyTaskTimesAck)obj;
        // Res 0 means success, 1 means the purchase limit is reached, and 2 means not enough
        // items. Any other code is ignored, and only a log line is written.
        if (info.Res == 0)
        {
            Logger.LogDebug("购买成功");
            return;
        }
        if (info.Res == 1)
        {
            Logger.LogDebug("购买次数已达上限");
            return;
        }
        if (info.Res == 2)
        {
            Logger.LogDebug("道具不足，购买失败");
            return;
        }
    }
}
