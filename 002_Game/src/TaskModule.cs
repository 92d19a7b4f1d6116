/*
 * Keeps the client's picture of the player's tasks and drives automatic task execution. Server
 * messages registered in Init fill two dictionaries: accepted tasks in _taskDic and tasks that can
 * still be taken in _acceptTaskDic. After each change, UpdataNPCExpressionInfo rebuilds the
 * per-NPC marker state and the item-to-task index that bag updates use. Running a task goes
 * StartHandleTask → AutoFindMapByTask → StartAutoGoToMap, which walks, teleports or waits for a
 * skill to end, then calls back into HandleTask and HandleTaskNotDone to talk, collect, fight or
 * submit. Teleports park one-shot callbacks in _sceneChangeCall or _quickTansSucCall, which UI
 * events fire later.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using FairyGUI;
using Google.Protobuf;
using Google.Protobuf.Collections;
using NetCmd;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

/// <summary>
/// One shared instance holds all task state; the constructor builds the type-to-tab, type-to-colour
/// and red-dot tables before Init wires up the message handlers.
/// </summary>
public class TaskModule : Singleton<TaskModule>
{
    /// <summary>
    /// Keys of the client-made placeholder entries that AddCustomTask puts into _taskDic and
    /// RemoveCustomTask takes out; RemoveRollTask() removes the RollTask key.
    /// </summary>
    public enum SpecialTaskId
    {
        RollTask = -1, //随机悬赏任务
        Bounty = -2, //赏金任务
        PreviewSeaosn = -3, //预览赛季任务
    }
    /// <summary>
    /// Accepted tasks keyed by task id. It also holds roll tasks under GenRollTaskID ids and
    /// placeholders under SpecialTaskId keys. OnAllTaskRes clears and refills it from the full
    /// snapshot.
    /// </summary>
    private Dictionary<int, TaskData> _taskDic = new Dictionary<int, TaskData>();
    /// <summary>
    /// Tasks the player could accept, each built with TaskSourceType.NormalAccept; replaced
    /// wholesale by OnAllAcceptTaskRes and OnAllTaskRes, and trimmed by RemoveAcceptTask.
    /// </summary>
    private Dictionary<int, TaskData> _acceptTaskDic = new Dictionary<int, TaskData>();
    /// <summary>
    /// Maps an item id to the ids of accepted tasks whose step 0 is a "giveitem" step.
    /// UpdataNPCExpressionInfo rebuilds it, and UpdateBagData reads it to know which tasks to
    /// refresh when that item's count changes.
    /// </summary>
    private Dictionary<int, List<int>> _giveItemId = new Dictionary<int, List<int>>();
    /// <summary>
    /// Ids of finished tasks, parsed from a comma-separated hero property; OnFinishTaskChange
    /// replaces the whole set rather than adding to it.
    /// </summary>
    private HashSet<int> _finishTaskSet = new HashSet<int>();
    /// <summary>
    /// NPC id to the marker state shown over that NPC. When several tasks share an NPC the last
    /// write wins, and acceptable tasks are written last.
    /// </summary>
    private Dictionary<string, TaskState> _taskNpcState = new Dictionary<string, TaskState>();
    /// <summary>
    /// Id of the task currently being auto-run; 0 means none. Stop and the task-complete message
    /// (opt 4) reset it.
    /// </summary>
    private int _currTaskId;
    /// <summary>
    /// Gate for AutoFindMapByTask: while false, automatic pathing does nothing. StartHandleTask
    /// sets it and Stop clears it.
    /// </summary>
    private bool _isStartTask = false;
    private Entity _targetNpc;
    public bool testTaskId = false;
    /// <summary>
    /// One-shot action run by OnSceneChange when a scene load finishes, then cleared.
    /// </summary>
    private Action _sceneChangeCall;
    /// <summary>
    /// One-shot action run by OnQuickTransSuc after a same-scene teleport, then cleared.
    /// </summary>
    private Action _quickTansSucCall;
    private Action _getTaskFunc;
    /// <summary>
    /// Server-time second before which further fight-score property changes are ignored; see
    /// OnChangeFight.
    /// </summary>
    private double FightNextTime = 0;
    public int PlayerFightScore = 0;
    /// <summary>
    /// Arguments of a StartAutoGoToMap call held back while the hero's skill component is busy;
    /// OnSkillOnFinishOrCancel replays them.
    /// </summary>
    private (TaskData, int, Action) _autoGoToMapCache = (null, 0, null);

    /// <summary>
    /// Non-null while a collect or fish step is waiting for the player to press the collect button;
    /// its ClickFun starts the progress bar. Cleared when the step completes, the task ends, or
    /// Stop runs.
    /// </summary>
    private PickEventInfo isPickEventInfo;
    public PickEventInfo pickEventInfo => isPickEventInfo;

    /// <summary>
    /// Timer for the pending delayed fight-score update, kept so a newer change can stop it.
    /// </summary>
    private Timer _onChangeFightHandel = null;
    /// <summary>
    /// Counts roll-task info messages received; Clear resets it to 0.
    /// </summary>
    private int receiveDataCount = 0;
    public RollTaskState currentRollTaskState;
    public TaskData currentRollData;
    public void SetCurrentRollTaskState(RollTaskState state, int countTime = 0)
    {
        currentRollTaskState = state;
    }
    private bool _isOpenRoundTaskView = false;

    public override void Dispose()
    {

    }

    /// <summary>
    /// Resets session task state. The constructor-built lookup tables, the RedShowType flags and
    /// _autoGoToMapCache are left as they are.
    /// </summary>
    public void Clear()
    {
        _taskDic.Clear();
        _sceneChangeCall = null;
        _quickTansSucCall = null;
        _acceptTaskDic.Clear();
        _finishTaskSet.Clear();
        _taskNpcState.Clear();
        _giveItemId.Clear();
        _currTaskId = 0;
        _isStartTask = false;
        _targetNpc = null;
        isPickEventInfo = null;
        ClearAimMonsterId();
        currentRollData = null;
        receiveDataCount = 0;
    }

    /// <summary>
    /// Registers the server-message handlers, the UI-event handlers and the hero property listeners
    /// below. Task data only flows into this class after this has run.
    /// </summary>
    public override void Init()
    {
        //监听网络协议
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.ALL_TASK, OnAllTaskRes);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.TASK_OPT, OnTaskOpt);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_ALL_CANACCEPT_TASK, OnAllAcceptTaskRes);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_TASK_FINISH, OnGetRewardRes);  //!< 完成请求
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_TASK_ACCEPT, OnGetTaskRes);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_TASK_ABANDON, OnAbandonTaskRes);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_TASK_GIVE_ITEM_ACK, OnGiveItemACK);

        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_BESTRONGER_GET_PRIZE, OnStrongerGetPrizeAck);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_BESTRONGER_GET_ACHIVE, OnStrongerAchivePrize);
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_ITEM_TASK_REWARD, ReceiveReelAward);

        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_SHOW_IOS_TASK_NTF, UpdateIosTaskShowState);
        
        MonoSingleton<HallConnector>.Instance.AddProtoListener(ServerCmdDef.S_ROLLTASKNEW_INFO, OnRollTaskNewInfo);
        
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnSceneChangeFinish, OnSceneChange);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.QuickTransSuc, OnQuickTransSuc);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnBagChange, UpdateBagData);

        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnStopFindPath, OnStopFindPath);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.MainAutoFight, OnStopFight);
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnInitFunOpen, OnInitFunOpen);

        Singleton<EventCenter>.Instance.AddListener(EventEnum.GET_ROLE_INFO, OnGetRoleInfo);
        // Changes to hero property 291 go to OnChangeFight, and changes to 1101 go to
        // OnFinishTaskChange.
        var socketMgr = Singleton<PropertyObserverManager>.Instance;
        socketMgr.AddMineListener(291, OnChangeFight);
        socketMgr.AddMineListener(1101, OnFinishTaskChange);
    }

    /// <summary>
    /// Re-adds the placeholder entries without firing UI events. AddRollTask(bool) has an empty
    /// body. AddBountyTask adds its entry only if the bounty function is open and the key is
    /// absent.
    /// </summary>
    private void OnInitFunOpen(object obj)
    {
        AddRollTask(false);
        AddBountyTask(false);
    }

    /// <summary>
    /// Auto-fight being switched off ends the roll-task auto mode that AutoFindMapByTask turned on.
    /// </summary>
    private void OnStopFight(object obj)
    {
        isAutoRollTask = false;
    }

    /// <summary>
    /// 可接任务列表
    /// </summary>
    /// <param name="message"></param>
    private void OnAllAcceptTaskRes(IMessage message)
    {
        // Replaces only the acceptable list. Entries rejected by AddNormalTask (hidden, duplicate,
        // or missing from the task table) are skipped, then one full refresh event is sent and NPC
        // markers are rebuilt.
        AllCanAcceptTask data = message as AllCanAcceptTask;
        _acceptTaskDic.Clear();
        foreach (PerTask task in data.CanAcceptTasks)
        {
            AddNormalTask(task, TaskHandleType.Accept);
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.NtfUpdateTaskOpt, new UIEventParm.UpdateTaskOpt(TaskOpt.All, 0));
        UpdataNPCExpressionInfo();
    }

    private void OnGetRewardRes(IMessage message)
    {
        // Result 0 means success and shows a tip; any other result shows nothing here.
        FulfilTask data = message as FulfilTask;
        if (data.Result == 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("DailyTasksView_3"));
        }
    }

    private void OnGetTaskRes(IMessage message)
    {
        // On success the accepted task id is also passed to FunOpenManager.OnTaskFinish, the same
        // hook that completion (opt 4) uses.
        FulfilTask data = message as FulfilTask;
        if (data.Result == 0)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("DailyTasksView_4"));
            //接取任务埋点
            Singleton<FunOpenManager>.Instance.OnTaskFinish(data.TaskID);
        }
    }

    private void OnAbandonTaskRes(IMessage message)
    {
        FulfilTask data = message as FulfilTask;
        if (data.Result == 0)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.NtfTaskAbandon);
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TaskView_1"));
        }
        else
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TaskView_2"));
        }
    }

    /// <summary>
    /// Does not inspect the message, so the refresh event and the success tip follow every
    /// acknowledgement.
    /// </summary>
    private void OnGiveItemACK(IMessage message)
    {
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.RefreshTaskGiveItem);
        Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("TaskView_16"));
    }


    private void OnStrongerGetPrizeAck(IMessage message)
    {
        BeStrongerGetPrize info = message as BeStrongerGetPrize;
        int res = info.Res;
    }

    private void OnStrongerAchivePrize(IMessage message)
    {

    }

    /// <summary>
    /// 收到走队任务奖励
    /// </summary>
    /// <param name="message"></param>
    private void ReceiveReelAward(IMessage message)
    {

    }

    private void UpdateIosTaskShowState(IMessage message)
    {

    }

    /// <summary>
    /// Closes any open dialog before running the parked scene-change action. The slot is cleared
    /// after the call, so each stored action runs at most once.
    /// </summary>
    private void OnSceneChange(object obj)
    {
        if (MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.DialogView))
        {
            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.DialogView, false);
        }
        _sceneChangeCall?.Invoke();
        _sceneChangeCall = null;
    }

    private void OnQuickTransSuc(object obj)
    {
        if (MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.DialogView))
        {
            MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.DialogView, false);
        }
        _quickTansSucCall?.Invoke();
        _quickTansSucCall = null;
    }

    /// <summary>
    /// The payload must be a HashSet&lt;int&gt; of changed item ids; anything else is ignored. For
    /// example, if item 5001 maps to tasks [300, 301] in _giveItemId, both tasks recompute their
    /// shown step and get a REFRESH event.
    /// </summary>
    private void UpdateBagData(object obj)
    {
        HashSet<int> changeItem = obj as HashSet<int>;
        if (changeItem == null)
            return;
        foreach (int item in changeItem)
        {
            if (_giveItemId.TryGetValue(item, out List<int> list))
            {
                foreach (var taskId in list)
                {
                    TaskData taskData = GetTaskDataById(taskId);
                    if (taskData != null)
                    {
                        int step = taskData.GetTaskStep();
                        taskData.UpdateShowTaskStep(step);
                        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.NtfUpdateTaskOpt, new UIEventParm.UpdateTaskOpt(TaskOpt.REFRESH, taskId));
                    }
                }
            }
        }
    }

    public int GetCurFightScore()
    {
        int combat = Singleton<HeroModel>.Instance.GetCombat();
        return combat;
    }

    /// <summary>
    /// Throttles bursts of fight-score changes. For example, a change at t=10.0 sets the next
    /// allowed time to 10.3 and schedules an update 0.3 s later; a change at 10.1 is dropped; a
    /// change at 10.4 stops any pending timer and schedules a fresh one.
    /// </summary>
    private void OnChangeFight(PropertyData.Property property)
    {
        double tempNowTime = Singleton<TimeManager>.Instance.ServerTimeSecDouble;
        if (tempNowTime < FightNextTime)
            return;
        FightNextTime = tempNowTime + 0.3F;
        if (_onChangeFightHandel != null)
        {
            _onChangeFightHandel.Stop();
        }

        _onChangeFightHandel = Singleton<TimeManager>.Instance.DelayDoByTime(0.3f, () =>
        {
            // PlayerFightScore starts at 0, so the first nonzero value reported here is shown as a
            // change from 0. The value is read from the captured property when the timer fires,
            // not when the change arrived.
            int oldFight = PlayerFightScore;
            int fight = (int)property.intVal;
            PlayerFightScore = fight;
            _onChangeFightHandel = null;
            if (oldFight != fight)
            {
                Singleton<ToolManager>.Instance.ShowFightChange(oldFight, fight);
            }
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.REFRESH_EQUIP_FIGHT);
        });
    }





    /// <summary>
    /// Full task snapshot: both dictionaries are emptied first, so placeholders vanish too and are
    /// re-added via OnInitFunOpen further down. Accepted tasks are loaded before acceptable ones.
    /// </summary>
    private void OnAllTaskRes(IMessage message)
    {
        _taskDic.Clear();
        _acceptTaskDic.Clear();
        AllTask data = message as AllTask;


        if (data != null)
        {
            foreach (PerTask task in data.Tasks)
            {
                TaskData taskData = AddNormalTask(task, TaskHandleType.TaskDic);
                // A task already complete in the snapshot is either submitted after the 1.5 s
                // delay, or marks its tab's red dot.
                if (taskData != null && taskData.IsTaskOver())
                {
                    if (taskData.IsAutoSubmitTask(0))
                    {
                        int step = taskData.GetTaskStep();
                        AutoSubmitTask(taskData, step, true);
                    }
                    else
                    {
                        //主界面弹窗提示
                        ShowType showType = taskData.GetShowTaskType();
                        // RedShowType has keys only for Main, Branch, Activity and AoKeLa; any
                        // other ShowType throws KeyNotFoundException here. The dot is not raised
                        // for the tab currently shown (CurrShowType), nor raised twice.
                        if (showType != CurrShowType && !RedShowType[showType])
                        {
                            SetRedMain(showType, true);
                        }
                    }
                }
            }

            foreach (PerTask task in data.CanAcceptTasks)
            {
                AddNormalTask(task, TaskHandleType.Accept);
            }
            // 清空也去掉了功能开放时加入的跑环、悬赏条目，这里重新加入
            OnInitFunOpen(null);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.NtfUpdateTaskOpt, new UIEventParm.UpdateTaskOpt(TaskOpt.All, 0));
            UpdataNPCExpressionInfo();
        }
    }


    /// <summary>
    /// Returns true only for one hard-coded task id while the WeChatPointGift function is closed;
    /// any other id returns false.
    /// </summary>
    bool CheckIsHideGZHTask(int taskId)
    {
        if (taskId == 12501)
        {
            bool isOpen = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.WeChatPointGift, false);
            if (!isOpen)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Drops the minimap focus on the NPC being walked to, forgets that NPC, and ends roll-task
    /// auto mode.
    /// </summary>
    private void OnStopFindPath(object obj)
    {
        if (_targetNpc != null)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnMiniMapPointFocusChange, new UIEventParm.MiniMapFocusChange() { objId = _targetNpc.objId, isfocus = false });
        }
        _targetNpc = null;
        isAutoRollTask = false;
    }
    public bool isAutoRollTask;
    /// <summary>
    /// Rebuilds _taskNpcState and _giveItemId from both dictionaries and pushes each NPC's state to
    /// NpcModule. Called at the end of every add, update and remove path so markers never lag
    /// behind the task lists.
    /// </summary>
    private void UpdataNPCExpressionInfo()
    {
        _taskNpcState.Clear();
        _giveItemId.Clear();

        foreach (var item in _taskDic.Values)
        {
            if (item.GetSubTaskType(0) == "giveitem")
            {
                // The step-0 aim list must be a single integer: Convert.ToInt32 gives 0 for a null
                // string and throws FormatException for text such as "1001,1002".
                int itemId = Convert.ToInt32(item.GetAimList(0));
                if (!_giveItemId.ContainsKey(itemId))
                {
                    _giveItemId[itemId] = new List<int>();
                }
                _giveItemId[itemId].Add(item.TaskID);
            }

            string npcId = item.GetTaskAimNpc(0);

            if (!string.IsNullOrEmpty(npcId))
            {
                // An accepted task that is over or ready to submit marks its target NPC as Submit;
                // otherwise the NPC is marked Unfinish.
                if (item.IsTaskOver() || item.IsTaskCanSubmit())
                {
                    _taskNpcState[npcId] = TaskState.Submit;
                }
                else
                {
                    _taskNpcState[npcId] = TaskState.Unfinish;
                }
                Singleton<NpcModule>.Instance.UpdateNpcStateEff(npcId, _taskNpcState[npcId]);
            }
        }

        // This loop runs after the accepted-task loop, so an NPC that also offers a new task ends
        // up showing Accept.
        foreach (var item in _acceptTaskDic.Values)
        {
            string npcId = item.GetTaskNpcCode(0);
            if (!string.IsNullOrEmpty(npcId))
            {
                _taskNpcState[npcId] = TaskState.Accept;
                Singleton<NpcModule>.Instance.UpdateNpcStateEff(npcId, _taskNpcState[npcId]);
            }
        }

        // The NPC-state event fires only if at least one NPC was written; the general task-state
        // event fires every time.
        if (_taskNpcState.Count > 0)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnNpcTaskStateUpdate);
        }
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnTaskStateUpdate);
    }

    /// <summary>
    /// NPCs with no entry report TaskState.None.
    /// </summary>
    public TaskState GetTaskNpcState(string npcId)
    {
        if (_taskNpcState.ContainsKey(npcId))
        {
            return _taskNpcState[npcId];
        }
        return TaskState.None;
    }

    /// <summary>
    /// Broadcasts only when the flag actually changes. showType must be one of the four RedShowType
    /// keys.
    /// </summary>
    public void SetRedMain(ShowType showType, bool v)
    {
        if (RedShowType[showType] != v)
        {
            RedShowType[showType] = v;
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.RedAddTaskEvent);
        }
    }

    /// <summary>
    /// Handles one task change from the server. Opt 1 is add, 2 is remove, 3 is progress update and
    /// 4 is complete. Every path that does not return early ends with a UI event carrying the opt
    /// and a rebuild of NPC markers.
    /// </summary>
    private void OnTaskOpt(IMessage message)
    {
        NetCmd.TaskOpt data = message as NetCmd.TaskOpt;
        PerTask task = data.CurTask;
        // Hidden tasks are dropped before any event is sent or markers are rebuilt.
        if (!IsShowTask(task.TaskID))
        {
            return;
        }
        if (data.Opt == 1)
        {
            Logger.LogDebug($"任务添加，id:{task.TaskID}");
            // The task moves from the acceptable list to the accepted list. If AddNormalTask
            // returns null (duplicate or missing from the table), the early return also skips the
            // final broadcast and marker rebuild.
            TaskData taskData = AddNormalTask(task, TaskHandleType.TaskDic);
            RemoveAcceptTask(task.TaskID);
            if (taskData == null)
            {
                return;
            }
            //切换界面点击音效
            if (taskData.TaskType == (int)TaskTypes.Main && MonoSingleton<CharManager>.Instance.GetHeroAgent() != null)
            {
                MonoSingleton<AudioManager>.Instance.Play3DSound("Audio/ui/quest_receive.wav", 0, true, false, true, MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos(), null, 1);
            }
            // Auto-continue for a new main task needs all of these: task running is switched on,
            // the task's step 0 allows auto-next, step 0 is not a "Level" step, the sub-menu check
            // passes, and the player is not in a dungeon.
            if (taskData.TaskType == (int)TaskTypes.Main && GetState() && taskData.IsAutoNextTask(0) && taskData.GetSubTaskType(0) != "Level" && !IsShowSubMenu(taskData) && CheckCanAutoTask())
            {
                Singleton<TimeManager>.Instance.DelayDoByTime(2f, () =>
                {
                    // Re-checked after 2 s: the hero must be idle or auto-fighting, the task must
                    // not already be current, and it must still be in _taskDic.
                    if (Singleton<AIModel>.Instance.InIdle() || MonoSingleton<AIManager>.Instance.IsAutoFighting())
                    {
                        if (task.TaskID != _currTaskId && _taskDic.TryGetValue(task.TaskID, out TaskData acceptedTask))
                        {
                            CheckAutoDoTask(acceptedTask);
                        }
                    }
                });
            }
        }
        else if (data.Opt == 2)
        {
            // Removal: the entry is still in _taskDic during the checks below, which read it, and
            // is removed afterwards at RemoveNormalTask.
            if (_taskDic.TryGetValue(task.TaskID, out TaskData taskData))
            {
                Singleton<NpcModule>.Instance.UpdateNpcStateEff(taskData, TaskState.None);  //完成或失败

                // A preview-season task removed before completion shows a notice naming the task,
                // unless the check view is already open. The name comes from the table row for its
                // current step.
                if (taskData.TaskType == (int)TaskTypes.PreviewSeasonTask && !MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.CommonCheckView) && !taskData.IsTaskOver())
                {
                    GameData gameData = new GameData();
                    gameData["taskId"] = taskData.TaskID;
                    gameData["taskStep"] = taskData.GetTaskStep();
                    TaskMeta info = Singleton<DaoManager>.Instance.Query(DBName.TaskDB, gameData, true) as TaskMeta;
                    Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.GetFormat("Season_53", info.TaskName), null, null);
                }
                if (taskData.TaskType == (int)TaskTypes.PreviewSeasonTask)
                {
                    bool isHasRoundTask = false;
                    foreach (var item in _taskDic.Values)
                    {
                        if (item.TaskType == (int)TaskTypes.PreviewSeasonTask)
                        {
                            isHasRoundTask = true;
                        }
                    }
                    if (!isHasRoundTask)
                    {
                        //vr活动结束后 删除活动入口
                        Singleton<LimitEventModel>.Instance.RemoveEvent(900);
                    }
                    //完成状态和进行中状态
                    if (taskData.IsTaskOver())
                        Singleton<SeasonModel>.Instance.SetSeasonTaskState(taskData.TaskID, EnumSeasonTaskState.Finish);
                    else
                        Singleton<SeasonModel>.Instance.SetSeasonTaskState(taskData.TaskID, EnumSeasonTaskState.Passed);
                }
            }
            // An active collect prompt is dismissed when the removed task's step 0 was an
            // "extraaction" step, so the button does not outlive its task.
            if (isPickEventInfo != null)
            {
                TaskData tempTaskData = GetTaskDataById(task.TaskID);
                if (tempTaskData != null)
                {
                    if (tempTaskData.GetSubTaskType(0) == "extraaction")
                    {
                        isPickEventInfo = null;
                        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.REFRESH_MAIN_CAIJI);
                    }
                }
            }

            RemoveNormalTask(task.TaskID);
            ClearAimMonsterId();
        }
        else if (data.Opt == 3)
        {
            Logger.LogDebug($"任务更新，id:{task.TaskID}");
            // Progress update. step, subTaskType, isSubTaskOver and stepNum are all read at the
            // task's current step after the server data is applied.
            TaskData taskData = UpdateNormalTask(task);
            if (taskData != null)
            {
                int step = taskData.GetTaskStep();
                string subTaskType = taskData.GetSubTaskType(step);
                bool isSubTaskOver = taskData.IsSubTaskOver(step);
                int stepNum = taskData.GetTaskStepNum(step);
                //判断一下 任务是否完成

                if (taskData.IsTaskOver())
                {
                    // A finished task's shown step is reset to 0. Submission is automatic only if
                    // step 0 allows it, with the 1.5 s delay.
                    taskData.UpdateShowTaskStep(0);
                    if (taskData.IsAutoSubmitTask(0))
                    {
                        AutoSubmitTask(taskData, step, true);
                    }
                    if (MonoSingleton<CharManager>.Instance.GetHeroAgent() != null && (taskData.TaskType == (int)TaskTypes.Main))
                    {
                        // The success sound waits 0.2 s and plays only if the task is still in
                        // _taskDic; a removal message in between silences it.
                        Singleton<TimeManager>.Instance.DelayDoByTime(0.2f,()=>
                        {
                            if (_taskDic.ContainsKey(taskData.TaskID))
                            {
                                MonoSingleton<AudioManager>.Instance.Play3DSound("Audio/ui/quest_success.wav", 0, true, false, true, MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos(), null, 1);
                            }
                        });
                    }
                }
                else if ((isSubTaskOver || stepNum == 0) && taskData.TaskType != (int)TaskTypes.AoKeLa && subTaskType != "CollectItem" && CheckCanAutoTask())
                {
                    CheckAutoDoTask(_taskDic[task.TaskID]);
                }
            }
        }
        else if (data.Opt == 4)
        {
            // Completion: the task is logged under GetLogTaskType's category, the current-task id
            // is reset, and FunOpenManager is notified before the local entry is updated.
            MonoSingleton<ByteDanceLogManager>.Instance.LogQuest(GetLogTaskType(task.TaskType), task.TaskID.ToString());
            Logger.LogDebug($"任务完成，id:{task.TaskID}");
            _currTaskId = 0;

            //完成任务，通知功能开启
            Singleton<FunOpenManager>.Instance.OnTaskFinish(task.TaskID);

            TaskData taskData = UpdateNormalTask(task);
            if (taskData != null)
            {
                string subTaskType = taskData.GetSubTaskType(0);
                if (subTaskType == "extraaction")
                {
                    if (isPickEventInfo != null && taskData.IsTaskOver())
                    {
                        isPickEventInfo = null;
                        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.REFRESH_MAIN_CAIJI);
                    }
                }
            }

            ClearAimMonsterId();
        }

        // The raw opt is cast to TaskOpt. A value outside 1–4 matches no branch but still sends
        // this event and rebuilds markers.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.NtfUpdateTaskOpt, new UIEventParm.UpdateTaskOpt((TaskOpt)data.Opt, task.TaskID));
        UpdataNPCExpressionInfo();
    }

    /// <summary>
    /// Groups task types into analytics categories. Main gives 1; Everyday, Bounty and HoopTask
    /// give 0; Activity and the two season types give 2; any other type gives 3. For example,
    /// TaskTypes.Bounty maps to 0.
    /// </summary>
    private int GetLogTaskType(int taskType)
    {
        switch ((TaskTypes)taskType)
        {
            case TaskTypes.Main:
                return 1;
            case TaskTypes.Everyday:
            case TaskTypes.Bounty:
            case TaskTypes.HoopTask:
                return 0;
            case TaskTypes.Activity:
            case TaskTypes.PreviewSeasonTask:
            case TaskTypes.SeasonEvent:
                return 2;
            default:
                return 3;
        }
    }

    //收到刷新可接列表移除关联npc状态
    private void RemoveAcceptTask(int taskID)
    {
        if (_acceptTaskDic.ContainsKey(taskID))
        {
            string npcId = _acceptTaskDic[taskID].GetTaskNpcCode(0);
            if (!string.IsNullOrEmpty(npcId))
            {
                _taskNpcState[npcId] = TaskState.None;
                Singleton<NpcModule>.Instance.UpdateNpcStateEff(npcId, _taskNpcState[npcId]);
            }
            _acceptTaskDic.Remove(taskID);
        }
    }

    /// <summary>
    /// Auto-continue is skipped while a dialog panel is open, so it does not interrupt a
    /// conversation.
    /// </summary>
    private void CheckAutoDoTask(TaskData taskData)
    {
        if (taskData == null)
        {
            return;
        }
        if (MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.DialogView))
        {
            return;
        }
        AutoFindMapByTask(taskData);
    }

    /// <summary>
    /// 由客户端特殊处理的步骤列表：物品不足的时候，自动跳转到打怪采集物品
    /// </summary>
    /// <param name="taskData"></param>
    /// <param name="taskStep"></param>
    /// <returns></returns>
    public bool IsPassAutoGoToMap(TaskData taskData, int taskStep)
    {
        if (taskData.GetSubTaskType(taskStep) == "giveitem")
        {
            return true;
        }
        return false;
    }

    #region  任务请求
    /// <summary>
    /// 添加任务到已接或可接列表
    /// </summary>
    /// <param name="perTask"></param>
    /// <param name="handleType"></param>
    /// <returns></returns>
    public TaskData AddNormalTask(PerTask perTask, TaskHandleType handleType)
    {
        if (!IsShowTask(perTask.TaskID))
        {
            return null;
        }
        TaskData taskData = null;
        if (handleType == TaskHandleType.TaskDic)
        {
            if (!_taskDic.ContainsKey(perTask.TaskID))
            {
                if (!CheckIsTaskExistInConfig(perTask.TaskID))
                {
                    return null;
                }
                taskData = new TaskData(perTask, TaskSourceType.Normal);
                _taskDic.Add(perTask.TaskID, taskData);
                Singleton<UserGuideModule>.Instance.CheckTaskAcceptGuide(perTask.TaskID.ToString());
            }
            else
            {
                Logger.LogError($"AddNormalTask 重复添加已接任务 taskID ：{perTask.TaskID}");
            }
        }
        else if (handleType == TaskHandleType.Accept)
        {
            if (!_acceptTaskDic.ContainsKey(perTask.TaskID))
            {
                if (!CheckIsTaskExistInConfig(perTask.TaskID))
                {
                    return null;
                }
                taskData = new TaskData(perTask, TaskSourceType.NormalAccept);
                _acceptTaskDic.Add(perTask.TaskID, taskData);
            }
            else
            {
                Logger.LogError($"AddNormalTask 重复添加可接任务 taskID ：{perTask.TaskID}");
            }
        }
        return taskData;
    }

    /// <summary>
    /// Uses the step-1 row of the task table as an existence probe; a missing row logs a warning
    /// and returns false.
    /// </summary>
    public bool CheckIsTaskExistInConfig(int taskId)
    {
        GameData gameData = new GameData();
        gameData["taskId"] = taskId;
        gameData["taskStep"] = 1;
        TaskMeta info = Singleton<DaoManager>.Instance.Query(DBName.TaskDB, gameData, false) as TaskMeta;
        if (info == null)
        {
            Logger.LogWarning(string.Format("任务表不存在id为{0}的任务，请检查", taskId));
            return false;
        }
        return true;
    }

    /// <summary>
    /// Applies server progress to an existing accepted task. An unknown id logs an error and
    /// returns null.
    /// </summary>
    public TaskData UpdateNormalTask(PerTask perTask)
    {
        _taskDic.TryGetValue(perTask.TaskID, out TaskData taskData);
        if (taskData != null)
        {
            taskData.UpdateNormalTask(perTask);
        }
        else
        {
            Logger.LogError($"UpdateNormalTask 任务不存在，taskId:{perTask.TaskID}");
        }
        return taskData;
    }

    /// <summary>
    /// True unless CheckIsHideGZHTask hides the id.
    /// </summary>
    private bool IsShowTask(int taskID)
    {
        if (CheckIsHideGZHTask(taskID))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Removing an accepted task triggers the finish-guide check; an unknown id is only logged.
    /// </summary>
    private void RemoveNormalTask(int taskID)
    {
        if (_taskDic.ContainsKey(taskID))
        {
            _taskDic.Remove(taskID);
            Singleton<UserGuideModule>.Instance.CheckTaskFinishGuide(taskID.ToString());
        }
        else
        {
            Logger.LogDebug($"删除任务不存在，id:{taskID}");
        }
    }

    /// <summary>
    /// Gathers tasks from both dictionaries for one tab, skipping those hidden in the UI.
    /// Roll-sourced tasks appear only while rollId ≤ 10 and not over; for example, rollId 11, or
    /// rollId 10 once finished, is left out.
    /// </summary>
    public List<TaskData> GetTasksByShowType(ShowType showType, bool fromTaskView = false)
    {
        List<TaskData> list = new List<TaskData>();
        ShowType tempType;

        foreach (var item in _taskDic.Values)
        {
            tempType = item.GetShowTaskType();
            if (showType == tempType && !item.IsHideInUI())
            {
                if (item.SourceType == TaskSourceType.DailyRoll || item.SourceType == TaskSourceType.Roll)
                {
                    if (item.rollId <= 10 && !item.IsTaskOver())
                    {
                        list.Add(item);
                    }
                }
                else
                {
                    // Preview-season placeholders are hidden only when the caller is the task
                    // view, and only from the accepted list.
                    if (item.SourceType == TaskSourceType.PreviewSeaosn && fromTaskView)
                    {
                        continue;
                    }
                    list.Add(item);
                }
            }
        }

        foreach (var item in _acceptTaskDic.Values)
        {
            tempType = item.GetShowTaskType();
            if (showType == tempType && !item.IsHideInUI())
            {
                    if (item.SourceType == TaskSourceType.DailyRoll || item.SourceType == TaskSourceType.Roll)
                {
                    if (item.rollId <= 10 && !item.IsTaskOver())
                    {
                        list.Add(item);
                    }
                }
                else
                {
                    list.Add(item);
                }
            }
        }

        return list;
    }



    /// <summary>
    /// Matches on getTaskType(). Acceptable tasks are included only when isAll is true, and they
    /// come after the accepted ones.
    /// </summary>
    public List<TaskData> GetTasksByTaskType(int taskType,bool isAll = false)
    {
        List<TaskData> list = new List<TaskData>();
        foreach (var item in _taskDic.Values)
        {
            if (taskType == item.getTaskType())
            {
                list.Add(item);
            }
        }
        if( isAll)
        {
            foreach (var item in _acceptTaskDic.Values)
            {
                if (taskType == item.getTaskType())
                {
                    list.Add(item);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Looks in the accepted dictionary first, so an id present in both returns the accepted entry.
    /// </summary>
    public TaskData GetTaskDataById(int taskId)
    {
        if (_taskDic.ContainsKey(taskId))
        {
            return _taskDic[taskId];
        }
        if (_acceptTaskDic.ContainsKey(taskId))
        {
            return _acceptTaskDic[taskId];
        }
        return null;
    }
    #endregion

    /// <summary>
    /// Every listed TaskTypes value maps to the Main tab except AoKeLa, which gets its own tab.
    /// Colours are hex RGB strings without a leading "#".
    /// </summary>
    public TaskModule()
    {
        ShowTaskType = new Dictionary<TaskTypes, ShowType>()
        {
            { TaskTypes.Main, ShowType.Main},
            { TaskTypes.Branch, ShowType.Main},
            { TaskTypes.Activity, ShowType.Main},
            { TaskTypes.Everyday, ShowType.Main},
            { TaskTypes.Select, ShowType.Main},
            { TaskTypes.Reel, ShowType.Main},
            { TaskTypes.Risk, ShowType.Main},
            { TaskTypes.Bounty, ShowType.Main},
            { TaskTypes.Target, ShowType.Main},
            { TaskTypes.HoopTask, ShowType.Main},
            { TaskTypes.SeasonEvent, ShowType.Main},
            { TaskTypes.PreviewSeasonTask, ShowType.Main},
            { TaskTypes.AoKeLa, ShowType.AoKeLa}
        };
        TypeColor = new Dictionary<TaskTypes, string>()
        {
            {TaskTypes.Main, "ffcb66" },
            {TaskTypes.Branch, "7895ff" },
            {TaskTypes.Activity, "e25b6b" },
            {TaskTypes.Everyday, "e25b6b" },
            {TaskTypes.Select, "ffcb66" },
            {TaskTypes.Reel, "7895ff" },
            {TaskTypes.Risk, "7895ff" },
            {TaskTypes.Bounty, "69af70" },
            {TaskTypes.Target, "69af70" },
            {TaskTypes.HoopTask, "69af70" },
            {TaskTypes.SeasonEvent, "e25b6b" },
            {TaskTypes.PreviewSeasonTask, "e25b6b" },
            {TaskTypes.AoKeLa, "e25b6b" }
        };
        // Only these four tabs have red-dot flags; SetRedMain and OnAllTaskRes index this
        // dictionary directly.
        RedShowType = new Dictionary<ShowType, bool>()
        {
            { ShowType.Main, false},
            { ShowType.Branch, false },
            { ShowType.Activity, false },
            { ShowType.AoKeLa, false }
        };
    }
    public Dictionary<TaskTypes, ShowType> ShowTaskType;
    public readonly Dictionary<TaskTypes, string> TypeColor;
    public Dictionary<ShowType, bool> RedShowType;
    public ShowType CurrShowType = ShowType.Main;

    /// <summary>
    /// Returns false for every task, so the sub-menu check in OnTaskOpt never blocks auto-continue.
    /// </summary>
    public bool IsShowSubMenu(TaskData data)
    {
        return false;
    }

    #region  任务入口函数

    /// <summary>
    /// Entry point when the player picks a task. Switching to a different task stops the previous
    /// run first; the current id and running flag are set before CheckBreak, so a VR dialog break
    /// still leaves the task marked current.
    /// </summary>
    public void StartHandleTask(TaskData taskData)
    {
        if (taskData == null)
        {
            return;
        }
        int taskId = taskData.TaskID;
        if (taskId != _currTaskId)
        {
            // Stop gets the step-0 "only" flag: when it is true, pathing, auto-fight and follow
            // are left running.
            Stop(taskData.GetIsOnly(0));
        }
        _currTaskId = taskId;
        _isStartTask = true;
        if (!Singleton<UserGuideModule>.Instance.IsUserGuiding())
        {
            Singleton<UserGuideModule>.Instance.CheckTaskAcceptGuide(taskId.ToString());
        }
        if (CheckBreak(taskData))
        {
            return;
        }

        // A finished task is submitted at once, without the 1.5 s delay; an unfinished one goes to
        // pathing.
        int taskStep = taskData.GetTaskStep();
        if (taskData.IsTaskOver())
        {
            AutoSubmitTask(taskData, taskStep, false);
        }
        else
        {
            AutoFindMapByTask(taskData);
        }
    }

    /// <summary>
    /// Called once the hero is in place. A finished task is submitted only if step 0 allows
    /// auto-submit. An unfinished one is acted on at taskStep, or at the task's current step if
    /// taskStep is already done.
    /// </summary>
    public void HandleTask(TaskData taskData, int taskStep)
    {
        if (taskData == null && taskStep == 0)
        {
            return;
        }

        if (taskData.IsTaskOver())
        {
            if (taskData.IsAutoSubmitTask(0))
            {
                AutoSubmitTask(taskData, taskStep, true);
            }
        }
        else
        {
            if (taskData.IsSubTaskOver(taskStep))
            {
                int currStep = taskData.GetTaskStep();
                HandleTaskNotDone(taskData, currStep);
            }
            else
            {
                HandleTaskNotDone(taskData, taskStep);
            }
        }
    }

    #endregion

    #region  任务数据

    /// <summary>
    /// The order decides the action: a configured jump parameter wins; then, for an acceptable
    /// task, talking to its giver NPC; otherwise the sub-task type picks the action.
    /// "Arriveatpostion" and unknown types do nothing.
    /// </summary>
    public void HandleTaskNotDone(TaskData taskData, int taskStep)
    {
        if (taskData == null && taskStep == 0)
        {
            return;
        }

        string param = taskData.getParameter(taskStep);
        if (!string.IsNullOrEmpty(param))
        {
            // The parameter must be an integer interface id; Convert.ToInt32 throws on other text.
            Singleton<InterfaceJumpManager>.Instance.JumpInterface(Convert.ToInt32(param), "", 0);
            return;
        }

        string subTaskType;
        // Acceptable tasks are handled by talking to the giver NPC from step 0, whatever their
        // sub-task type.
        if (taskData.SourceType == TaskSourceType.NormalAccept)
        {
            string npcId = taskData.GetTaskNpcCode(0);
            if (!string.IsNullOrEmpty(npcId))
            {
                OnClickNpcTalk(npcId);
                return;
            }
        }
        subTaskType = taskData.GetSubTaskType(taskStep);

        if (subTaskType == "Conversation" || subTaskType == "Letter")
        {
            OnClickNpcTalk(taskData.GetTaskAimNpc(0));
        }
        else if (subTaskType == "CollectItem")
        {
            AutoCollectItem(taskData, taskStep);
        }
        else if (subTaskType == "KillMonster" || subTaskType == "PartiKillMonster")
        {
            // The aim list is a comma-separated list of monster ids handed to SetAutoKillMonster.
            string monsterId = taskData.GetAimList(taskStep);
            SetAutoKillMonster(monsterId);
        }
        else if (subTaskType == "Arriveatpostion")
        {
        }
        else if (subTaskType == "ClientEvent")
        {
            // ClientEvent steps need an aim list; only the value "UserGuide" does anything,
            // starting the task's click guide.
            string args = taskData.GetAimList(taskStep);
            if (string.IsNullOrEmpty(args))
            {
                Singleton<UserGuideModule>.Instance.DebugLog("新手引导类型没有配置目标列表 任务id ：" + taskData.TaskID.ToString(), LogType.Error);
                return;
            }
            if (args == "UserGuide")
            {
                Singleton<UserGuideModule>.Instance.CheckTaskClickGuide(taskData.TaskID.ToString());
            }
        }
        else if (subTaskType == "dup")
        {
            string npcId = taskData.GetTaskAimNpc(0);
            if (!string.IsNullOrEmpty(npcId))
            {
                OnClickNpcTalk(npcId);
            }
        }
    }

    /// <summary>
    /// Returns false when task running is off or there is no hero; otherwise it either submits,
    /// starts a collect or VR step, hands a giveitem step to HandleTask, or starts moving. It
    /// returns true in each of those cases.
    /// </summary>
    private bool AutoFindMapByTask(TaskData taskData)
    {
        int taskId = taskData.TaskID;
        if (!GetState())
        {
            return false;
        }
        if (taskData == null)
        {
            return false;
        }
        if (MonoSingleton<CharManager>.Instance.GetHeroAgent() == null)
        {
            return false;
        }
        // Unless the step-0 "only" flag is set, attack, auto-fight and follow are stopped before
        // moving.
        if (!taskData.GetIsOnly(0))
        {
            MonoSingleton<AIManager>.Instance.StopAutoAttack();
            MonoSingleton<AIManager>.Instance.StopAutoFight();
            MonoSingleton<AIManager>.Instance.StopFollow();
            Debug.Log("AutoAttack Stop");
        }
        _currTaskId = taskData.TaskID;
        int taskStep = taskData.GetTaskStep();

        if (taskData.IsTaskOver())
        {
            if (taskData.IsAutoSubmitTask(0))
            {
                AutoSubmitTask(taskData, taskStep, true);
            }
            return true;
        }
        Logger.LogDebug($"开始执行任务，id:{taskData.TaskID}");
        // Roll tasks turn on roll auto mode; stopping the path or the fight turns it off.
        if (taskData.SourceType == TaskSourceType.Roll)
        {
            isAutoRollTask = true;
        }

        if (IsAutoFinishTask(taskData))
        {
            return true;
        }

        if (IsPassAutoGoToMap(taskData, taskStep))
        {
            HandleTask(taskData, taskStep);
            return true;
        }

        // taskStep is captured now, so on arrival HandleTask acts on the step that was current
        // when pathing began.
        StartAutoGoToMap(taskData, taskStep, () =>
        {
            //到达寻路位置
            HandleTask(taskData, taskStep);
            Singleton<AIFindPathModel>.Instance.HideFindPath();
        });
        return true;
    }

    private bool GetState()
    {
        return _isStartTask;
    }

    /// <summary>
    /// Only writes when the value differs; no event is raised.
    /// </summary>
    public void SetState(bool isStartTask)
    {
        if (isStartTask != _isStartTask)
        {
            _isStartTask = isStartTask;
        }
    }

    /// <summary>
    /// Always clears the current task, the running flag and the collect prompt. Movement and
    /// fighting are stopped only when isAutoFight is false.
    /// </summary>
    public void Stop(bool isAutoFight)
    {
        _currTaskId = 0;
        _isStartTask = false;
        isPickEventInfo = null;
        if (!isAutoFight)
        {
            Singleton<AIFindPathModel>.Instance.StopFindPath();
            MonoSingleton<AIManager>.Instance.StopAutoFight();
            MonoSingleton<AIManager>.Instance.StopFollow();
        }

        ResetTimer();
    }

    private void ResetTimer()
    {
    }

    /// <summary>
    /// 打断任务
    /// </summary>
    /// <param name="taskData"></param>
    /// <returns></returns>
    public bool CheckBreak(TaskData taskData)
    {
        if (taskData == null)
        {
            return true;
        }
        //跳过特殊类型的任务
        int taskType = taskData.TaskType;
        if (taskType != (int)TaskTypes.Bounty && taskType != (int)TaskTypes.Everyday && taskData.GetSubTaskType(0) == "Vrconversation")
        {
            MonoSingleton<UIMgr>.Instance.HideAllExclude(new HashSet<string> { UIDefine.DialogView.name, UIDefine.GMFPSView.name });
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.DialogView, 0, false, taskData);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 采集任务物品对话
    /// </summary>
    /// <param name="taskData"></param>
    /// <param name="taskStep"></param>
    public void AutoCollectItem(TaskData taskData, int taskStep)
    {
        string aimList = taskData.GetAimList(taskStep);
        if (string.IsNullOrEmpty(aimList))
        {
            return;
        }
        int itemId = Convert.ToInt32(aimList.Split(',')[0]);
        int targetNum = taskData.GetTaskStepTotalNum(taskStep);
        if (!Singleton<ItemModel>.Instance.CheckItemCount(itemId, targetNum, false))
        {
            StartAutoGoToMap(taskData, taskStep, () =>
            {
                // On arrival the whole aim list string is passed to SetAutoKillMonster as monster
                // ids.
                string monsterId = taskData.GetAimList(taskStep);
                SetAutoKillMonster(monsterId);
            });
        }
        else
        {
            AutoSubmitTask(taskData, taskStep, false);
        }
    }

    /// <summary>
    /// If the NPC entity is still loading, the click is deferred until it finishes. An NPC not
    /// present in the scene is ignored.
    /// </summary>
    private void OnClickNpcTalk(string npcId)
    {
        Entity timeOutNpc = MonoSingleton<CharManager>.Instance.GetNpcById(npcId);
        if (timeOutNpc != null)
        {
            if (timeOutNpc.GetComponent<ComChar>(true).isInitFinish)
            {
                Singleton<AISearchTargetModel>.Instance.OnClickChar(timeOutNpc);
            }
            else
            {
                timeOutNpc.GetComponent<ComChar>(true).AddToLoadFinish((entity) =>
                {
                    Singleton<AISearchTargetModel>.Instance.OnClickChar(entity);
                });
            }
        }
    }
    /// <summary>
    /// 传送到目标地点
    /// </summary>
    /// <param name="conveyId"></param>
    /// <param name="mapCode"></param>
    /// <param name="pos"></param>
    /// <param name="callBack"></param>
    public void HandleTransferMap(int conveyId, string mapCode, Vector3 pos, Action callBack)
    {
        string currMapCode = Singleton<MapModel>.Instance.mapCode;
        bool inTarScene = currMapCode == mapCode;

        if (inTarScene && Singleton<ToolManager>.Instance.IsTargetInDistance(pos, 1.7f))
        {
            callBack?.Invoke();
            return;
        }
        Singleton<AISearchTargetModel>.Instance.ClearTarget();
        ConveyMeta info = Singleton<DaoManager>.Instance.Query(DBName.ConveyDB, conveyId, true) as ConveyMeta;
        // mapCode must be numeric, because int.Parse throws FormatException on other text.
        if (info == null || info.MapID != int.Parse(mapCode) || info.Type != EnumConveyType.TargetPos)
        {
            Logger.LogDebugColor($"传送配置有误，请检查，传送id:{conveyId}", "#00ffff");
            return;
        }
        if (info.NeedLv > Singleton<HeroModel>.Instance.GetLevel())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("QuickTransProto_6");
            return;
        }
        MapMeta mapInfo = Singleton<DaoManager>.Instance.Query(DBName.MapDB, mapCode, true) as MapMeta;
        if (mapInfo.NeedLevel > Singleton<HeroModel>.Instance.GetLevel())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("QuickTransProto_6");
            return;
        }
        Singleton<ToolManager>.Instance.ShowTransferProgramBar(() =>
        {
            //发送协议传送
            Singleton<CharModule>.Instance.SendTransmitReq(conveyId, 2);
            // Across scenes, the callback is deferred to a path-find that starts after the scene
            // loads. Within the same scene, it waits for the quick-transfer success event.
            if (!inTarScene)
            {
                _sceneChangeCall = () =>
                {
                    Singleton<AIFindPathModel>.Instance.StartFindPath(pos, 1.7f, callBack, false, false, true, true, true, 100f);
                };
                return;
            }
            _quickTansSucCall = callBack;
        }, -1f, "MainViewTihsi_3");
    }

    /// <summary>
    /// Positions go on the wire as fixed-point integers ×10000, with Unity's z sent as DesY and y
    /// as DesH. For example, (1.25, 3, -2.5) becomes DesX 12500, DesY -25000 and DesH 30000; the
    /// int cast drops any digits beyond four decimal places.
    /// </summary>
    public void SendTaskTransferReq(string mapCode, Vector3 pos, Action callBack)
    {
        JumpGs data = new JumpGs();
        _sceneChangeCall = callBack;
        uint curGsIndex = (uint)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_CurGsChannel);
        data.DesGs = curGsIndex;
        data.DesMapCode = mapCode;      //地图ID
        data.DesX = (int)(pos.x * 10000); //向右的坐标
        data.DesY = (int)(pos.z * 10000);  //向前的坐标 
        data.DesH = (int)(pos.y * 10000);  //向上的坐标;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_JUMPGS, data);
    }

    /// <summary>
    /// 开始自动寻路传送，处理传送和寻路
    /// </summary>
    /// <param name="taskData"></param>
    /// <param name="taskStep"></param>
    /// <param name="backFunc"></param>
    public void StartAutoGoToMap(TaskData taskData, int taskStep, Action backFunc)
    {
        Vector3 pos;
        string mapCode;
        // Acceptable tasks head for the giver NPC's position and map; all others head for the
        // step's target position and map.
        if (taskData.SourceType != TaskSourceType.NormalAccept)
        {
            pos = taskData.GetTaskTargetPos(taskStep);
            mapCode = taskData.GetTaskAimMapCode(taskStep);
        }
        else
        {
            pos = taskData.GetTaskNpcPos(taskStep);
            mapCode = taskData.GetTaskMapCode(taskStep);
        }
        int operation = taskData.GetOperation(taskStep);

        // A missing map code, or "0", means there is nowhere to go, so backFunc runs immediately.
        if (string.IsNullOrEmpty(mapCode) || mapCode == "0")
        {
            backFunc?.Invoke();
            return;
        }
        ClaenAutoGoToMapCache();
        if (operation == (int)EnumOperationType.Auto)
        {
            if (Singleton<ToolManager>.Instance.IsTargetInDistance(pos, 1.7f))
            {
                backFunc?.Invoke();
                return;
            }
            ComSkill comHeroSkill = MonoSingleton<CharManager>.Instance.GetHeroAgent().GetComponent<ComSkill>(true);
            // While a skill is active the request is stored in _autoGoToMapCache and replayed when
            // the skill finishes or is cancelled, instead of interrupting it.
            if (comHeroSkill.isEnable)
            {
                _autoGoToMapCache.Item1 = taskData;
                _autoGoToMapCache.Item2 = taskStep;
                _autoGoToMapCache.Item3 = backFunc;
                comHeroSkill.SetOnFinishOrCancel(OnSkillOnFinishOrCancel);
            }
            else
            {
                Singleton<AISearchTargetModel>.Instance.ClearTarget();
                Singleton<AIFindPathModel>.Instance.StartFindPath(mapCode, pos, backFunc, 0, null);
            }


        }
        else if (operation == (int)EnumOperationType.Transfer)
        {
            HandleTransferMap(taskData.GetConveyId(), mapCode, pos, backFunc);
        }
        else if (operation == (int)EnumOperationType.TransferThenWalk)
        {
            string currMapCode = Singleton<MapModel>.Instance.mapCode;
            ComSkill comHeroSkill = MonoSingleton<CharManager>.Instance.GetHeroAgent().GetComponent<ComSkill>(true);
            if (comHeroSkill.isEnable)
            {
                _autoGoToMapCache.Item1 = taskData;
                _autoGoToMapCache.Item2 = taskStep;
                _autoGoToMapCache.Item3 = backFunc;
                comHeroSkill.SetOnFinishOrCancel(OnSkillOnFinishOrCancel);
                return;
            }
            if (mapCode != currMapCode)
            {
                ConveyToMapThenWalk(mapCode, pos, backFunc, 1.7f);
            }
            else
            {
                if (Singleton<ToolManager>.Instance.IsTargetInDistance(pos, 1.7f))
                {
                    backFunc?.Invoke();
                    return;
                }
                Singleton<AISearchTargetModel>.Instance.ClearTarget();
                Singleton<AIFindPathModel>.Instance.StartFindPath(pos, 0f, backFunc, false, false, true, true, true, 100f);
            }
        }
    }

    /// <summary>
    /// Replays the deferred move with the cached arguments, then empties the cache. An empty cache
    /// makes this a no-op.
    /// </summary>
    private void OnSkillOnFinishOrCancel()
    {
        if (_autoGoToMapCache.Item1 == null) { return; }
        StartAutoGoToMap(_autoGoToMapCache.Item1, _autoGoToMapCache.Item2, _autoGoToMapCache.Item3);
        ClaenAutoGoToMapCache();
    }

    private void ClaenAutoGoToMapCache()
    {
        _autoGoToMapCache.Item1 = null;
        _autoGoToMapCache.Item2 = 0;
        _autoGoToMapCache.Item3 = null;
    }
    #endregion

    /// <summary>
    /// 自动提交任务
    /// </summary>
    /// <param name="taskData"></param>
    /// <param name="step"></param>
    /// <param name="isDelay"></param>
    public void AutoSubmitTask(TaskData taskData, int step, bool isDelay = false)
    {
        if (taskData == null)
        {
            return;
        }
        if (isDelay)
        {
            Singleton<TimeManager>.Instance.DelayDoByTime(1.5f, () =>
            {
                SendGetRewardReq(taskData.TaskID);
            });
        }
        else
        {
            SendGetRewardReq(taskData.TaskID);
        }
    }

    #region 任务自动完成

    /// <summary>
    /// Handles steps the client completes itself. "extraaction" and "fish" set up a collect prompt
    /// and walk to it; "Vrconversation" opens the dialog. Returns true when handled, so
    /// AutoFindMapByTask stops there.
    /// </summary>
    public bool IsAutoFinishTask(TaskData taskData)
    {
        int taskStep = taskData.GetTaskStep();
        string subTaskType = taskData.GetSubTaskType(taskStep);
        if (subTaskType == "extraaction" || subTaskType == "fish")  //采集
        {
            isPickEventInfo = new PickEventInfo();
            isPickEventInfo.txt = taskData.GetAimList(taskStep);
            // The step's aim map code must be numeric for int.Parse.
            isPickEventInfo.mapId = int.Parse(taskData.GetTaskAimMapCode(taskStep));
            isPickEventInfo.pos = taskData.GetTaskTargetPos(taskStep);
            isPickEventInfo.angleY = taskData.GetTaskCollectAngleY(taskStep);
            var transmitData = new TransmitData();

            // Fishing takes 5 s and other collecting takes 2.5 s; the title text and the collect
            // animation type differ in the same way.
            transmitData.time = subTaskType == "fish" ? 5 : 2.5f;
            transmitData.title = subTaskType == "fish" ? LanguageManager.Get("MainViewTihsi_12") : LanguageManager.Get("MainViewTihsi_4");
            transmitData.interruptType = 1;
            transmitData.isPlayCollectAction = true;
            transmitData.collectType = subTaskType == "fish" ? EnumCollectType.Fishing : EnumCollectType.Transmit;
            // Does nothing if the hero is dead when the bar finishes. Otherwise it raises the step
            // count by one on the client, refreshes the UI, and reports to the server only once
            // the whole task is over.
            transmitData.finishCb = () =>
            {
                if (MonoSingleton<CharManager>.Instance.GetHeroAgent().GetComponent<ComHero>(true).IsDeadOrDeadState())
                {
                    return;
                }
                taskData.ClientUpdateTaskStep(taskStep, taskData.GetTaskStepNum(taskStep) + 1);
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.NtfUpdateTaskOpt, new UIEventParm.UpdateTaskOpt(TaskOpt.REFRESH, taskData.TaskID));
                if (taskData.IsTaskOver())
                {
                    SendUpdateTaskTarget(taskData.TaskID, taskStep);
                }
                if (isPickEventInfo != null && taskData.IsTaskOver())
                {
                    isPickEventInfo = null;
                    MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.REFRESH_MAIN_CAIJI);
                }
            };

            // The progress bar starts only when the player presses the collect button bound to
            // this info, not on arrival.
            isPickEventInfo.ClickFun = () =>
            {
                Singleton<ToolManager>.Instance.ShowMainViewProgramBar(transmitData);
            };

            // On arrival only the collect button is refreshed; collecting waits for the player.
            StartAutoGoToMap(taskData, taskStep, () =>
            {
                //到达寻路位置
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.REFRESH_MAIN_CAIJI);
            });
            return true;
        }
        else if (subTaskType == "Vrconversation")   //VR活动寻路
        {
            MonoSingleton<UIMgr>.Instance.HideAllExclude(new HashSet<string> { UIDefine.DialogView.name, UIDefine.GMFPSView.name });
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.DialogView, 0, false, taskData);
            return true;
        }
        return false;
    }

    #endregion

    /// <summary>
    /// 任务对话完成任务步骤
    /// </summary>
    /// <param name="taskId"></param>
    /// <param name="stepIdx"></param>
    public void SendUpdateTaskTarget(int taskId, int stepIdx, int type = 0, int value = 0)
    {
        NetCmd.UpdateTaskTarget data = new NetCmd.UpdateTaskTarget();
        data.TaskID = taskId;
        data.SubTaskID = stepIdx;
        data.Type = type;
        data.Value = value;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_TASK_UPDATE_TARGET, data);
    }

    #region 任务打怪采集等

    /// <summary>
    /// Rebuilds the target list from a comma-separated string, skipping empty entries (for example,
    /// "101,,102" gives ["101","102"]), then starts auto-fight. An empty string leaves the list and
    /// the AI untouched.
    /// </summary>
    public void SetAutoKillMonster(string monsterId)
    {
        if (string.IsNullOrEmpty(monsterId))
        {
            return;
        }

        ClearAimMonsterId();
        string[] split = monsterId.Split(',');

        for (int i = 0; i < split.Length; i++)
        {
            if (!string.IsNullOrEmpty(split[i]))
            {
                _aimMonsterId.Add(split[i]);
            }
        }
        MonoSingleton<AIManager>.Instance.StartAutoFight();
    }

    #endregion

    /// <summary>
    /// Sends only the task id; func is not stored.
    /// </summary>
    public void SendGetRewardReq(int taskId, Action func = null)
    {
        NetCmd.FulfilTask data = new NetCmd.FulfilTask();
        data.TaskID = taskId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_FULFIL_TASK, data);
    }


    private void OnGetRoleInfo(object obj)
    {
        OnFinishTaskChange();
    }

    /// <summary>
    /// Rebuilds the finished set from the hero's comma-separated property, both on role info and
    /// whenever property 1101 changes.
    /// </summary>
    private void OnFinishTaskChange(PropertyData.Property property = null)
    {
        string finishPropIdStr = Singleton<HeroModel>.Instance.GetStringProp(PropCode.Attr_FulfilTaskID);
        _finishTaskSet = Singleton<ToolManager>.Instance.ConvertStringToHashSetInt(finishPropIdStr, ",");
    }

    public bool CheckTaskIsFinish(int taskId)
    {
        return _finishTaskSet.Contains(taskId);
    }

    /// <summary>
    /// A finished id returns Finish at once. Otherwise accepted tasks give Submit or Unfinish, and
    /// a match in the acceptable list, checked afterwards, overrides that with Accept. An id in
    /// neither gives None.
    /// </summary>
    public TaskState GetTaskState(int taskId)
    {
        TaskState taskState = TaskState.None;
        if (CheckTaskIsFinish(taskId))
        {
            return TaskState.Finish;
        }
        else
        {
            foreach (var item in _taskDic.Values)
            {
                if (item.TaskID == taskId)
                {
                    if (item.IsTaskOver() || item.IsTaskCanSubmit())
                    {
                        taskState = TaskState.Submit;
                    }
                    else
                    {
                        taskState = TaskState.Unfinish;
                    }
                }
            }
            foreach (var item in _acceptTaskDic.Values)
            {
                if (item.TaskID == taskId)
                {
                    taskState = TaskState.Accept;
                }
            }
        }
        return taskState;
    }

    /// <summary>
    /// Builds a stand-alone TaskData that is not stored in either dictionary. The task table must
    /// have a step-1 row for the id.
    /// </summary>
    public TaskData CreateTaskData(int taskId, TaskSourceType sourceType = TaskSourceType.Normal)
    {
        GameData gameData = new GameData();
        gameData["taskId"] = taskId;
        gameData["taskStep"] = 1;
        TaskMeta info = Singleton<DaoManager>.Instance.Query(DBName.TaskDB, gameData, true) as TaskMeta;
        // 未接的任务没有服务器进度：按表的第一步建目标，任务停在第 1 步（读得到它的表行）
        PerTask perTask = new PerTask() { TaskID = taskId, TaskType = info.Type };
        perTask.TaskTarget.Add(new PerTaskTarget() { TaskSubID = 1, TotalTaskState = info.Quantity });
        return new TaskData(perTask, sourceType);
    }

    /// <summary>
    /// Keeps the callback in _getTaskFunc and sends the accept request; the answer arrives in
    /// OnGetTaskRes.
    /// </summary>
    public void SendGetTask(int taskId, Action callBack = null)
    {
        NetCmd.FulfilTask data = new NetCmd.FulfilTask();
        _getTaskFunc = callBack;
        data.TaskID = taskId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_TASK_ACCEPT, data);
    }

    public void SendAbandonTask(int taskId)
    {
        NetCmd.FulfilTask data = new NetCmd.FulfilTask();
        data.TaskID = taskId;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_TASK_ABANDON, data);
    }

    /// <summary>
    /// 能否自动执行任务
    /// </summary>
    /// <returns></returns>
    public bool CheckCanAutoTask()
    {
        //躲在副本里不自动做主线
        if (Singleton<DungeonModel>.Instance.CheckInDungeon())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Clears the roll ids of every entry with this source type, but removes only the last matching
    /// key found. currentRollData is dropped only when a removal happens.
    /// </summary>
    public void ClearTask(TaskSourceType sourceType)
    {
        if (_taskDic.Count < 0)
        {
            return;
        }
        int taskId = 0;
        foreach (var item in _taskDic)
        {
            if (item.Value.getTaskSourceType() == sourceType)
            {
                _taskDic[item.Key].SetRollTaskId(0, 0, 0);
                taskId = item.Key;
            }
        }
        if (_taskDic.ContainsKey(taskId))
        {
            _taskDic.Remove(taskId);
            currentRollData = null;
        }
    }

    #region 悬赏任务
    /// <summary>
    /// Applies a roll-task message. rollId 0 clears the roll entry and stops movement and fighting.
    /// A known generated id updates progress. A new id replaces the previous roll entry with a
    /// fresh one-step task of hard-coded type 10.
    /// </summary>
    public void AddRollTask(int rollId, int levelId, int taskId, int taskType, int curState, int totalState)
    {
        if (rollId == 0)
        {
            ClearTask(TaskSourceType.Roll);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.NtfUpdateTaskOpt, new UIEventParm.UpdateTaskOpt(TaskOpt.All, 0));
            // Within 30 seconds either side of second 18000 of the day, the entry is cleared but
            // the AI keeps running. For example, second 17985 gives a difference of 15, so the
            // method returns early.
            if (Math.Abs(Singleton<TimeManager>.Instance.GetTodayTimeSecond() - 18000) < 30)
            {
                return;
            }
            MonoSingleton<AIManager>.Instance.StopAutoFight();
            MonoSingleton<AIManager>.Instance.StopAutoAttack();
            Singleton<AIFindPathModel>.Instance.StopFindPath();
            MonoSingleton<AIManager>.Instance.StopFollow();
            return;
        }
        int taskGenID = GenRollTaskID(rollId, levelId, taskId);
        if (_taskDic.ContainsKey(taskGenID))
        {
            UpdateCustomTask(taskGenID, curState);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ON_NEW_TASK, _taskDic[taskGenID]);
            // Once the entry with rollId 10 is over, the whole list is rebuilt instead of
            // refreshing one row.
            if (_taskDic[taskGenID].rollId == 10 && _taskDic[taskGenID].IsTaskOver())
            {
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.NtfUpdateTaskOpt, new UIEventParm.UpdateTaskOpt(TaskOpt.All, 0));
            }
            else
            {
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.NtfUpdateTaskOpt, new UIEventParm.UpdateTaskOpt(TaskOpt.REFRESH, taskGenID));
            }

        }
        else
        {
            // Only one roll entry is kept: any earlier one is dropped before the new one is added.
            ClearTask(TaskSourceType.Roll);

            PerTask perTask = new PerTask()
            {
                TaskID = taskGenID,
                TaskType = 10
            };
            PerTaskTarget target = new PerTaskTarget()
            {
                TaskSubID = 1,
                CurStatus = curState,
                TotalTaskState = totalState
            };
            perTask.TaskTarget.Add(target);
            _taskDic.Add(taskGenID, new TaskData(perTask, TaskSourceType.Roll));
            _taskDic[taskGenID].SetRollTaskId(rollId, levelId, taskId);
            currentRollData = _taskDic[taskGenID];
            // The flag set by SendRollTaskNewAccept decides whether the round view opens or is
            // just updated. It is consumed only here, when a new roll entry is created.
            if (_isOpenRoundTaskView)
            {
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnOpenRoundTaskView, _taskDic[taskGenID]);
                _isOpenRoundTaskView = false;
            }
            else
            {
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnUpdateRoundTaskView, _taskDic[taskGenID]);
            }
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.NtfUpdateTaskOpt, new UIEventParm.UpdateTaskOpt(TaskOpt.ADD, taskGenID));
        }




    }

    /// <summary>
    /// Uses the same id formula as AddRollTask, so the three parts must match the ones used when
    /// the entry was added.
    /// </summary>
    public void RemoveRollTask(int rollId, int levelId, int taskId)
    {
        int taskGenID = GenRollTaskID(rollId, levelId, taskId);
        if (_taskDic.ContainsKey(taskGenID))
        {
            _taskDic.Remove(taskGenID);
        }
        else
        {
            Debug.Log("RemoveRollTask 任务不存在 taskID ： =" + taskId.ToString());
        }
    }

    /// <summary>
    /// Updates roll progress and makes the entry current. At rollId ≥ 10 with the task over, the
    /// RollTask placeholder is removed and a tip is shown.
    /// </summary>
    public void UpdateCustomTask(int taskGenId, int curState)
    {
        TaskData taskData = GetTaskDataById(taskGenId);
        if (taskData != null)
        {
            taskData.UpdateRollTask(curState);
            currentRollData = taskData;
            if (taskData.rollId >= 10 && taskData.IsTaskOver())
            {
                RemoveRollTask();
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("RollTaskTip_7"));
            }
        }
        else
        {
            Debug.Log("UpdateCustomTask 任务不存在 taskGenId ： =" + taskGenId.ToString());
        }
    }

    /// <summary>
    /// Packs three numbers into one key: for example, rollId 3, levelId 2, taskId 15 gives 300000 +
    /// 20000 + 15 = 320015. Keys stay distinct only while levelId is below 10 and taskId below
    /// 10000.
    /// </summary>
    public int GenRollTaskID(int rollId, int levelId, int taskId)
    {
        int result = rollId * 100000 + levelId * 10000 + taskId;
        return result;
    }
    #endregion

    #region 打怪采集相关
    /// <summary>
    /// Monster ids the current kill step targets; SetAutoKillMonster fills it, and task removal,
    /// completion and Clear empty it.
    /// </summary>
    private List<string> _aimMonsterId = new List<string>();

    public void ClearAimMonsterId()
    {
        _aimMonsterId.Clear();
    }

    /// <summary>
    /// Returns the live list, not a copy, so later SetAutoKillMonster or ClearAimMonsterId calls
    /// change what the caller holds.
    /// </summary>
    public List<string> GetAimMonsterId()
    {
        return _aimMonsterId;
    }
    #endregion

    public void AddRollTask(bool fireEvent = true)
    {
    }

    public void RemoveRollTask()
    {
        int taskId = (int)SpecialTaskId.RollTask;
        RemoveCustomTask(taskId);
    }

    public void AddBountyTask(bool fireEvent = true)
    {
        int taskId = (int)SpecialTaskId.Bounty;
        AddCustomTask(taskId, TaskTypes.Target, TaskSourceType.Bounty, fireEvent, EnumFunctionId.BOUNTYTASK);
    }

    public void RemoveBountyTask()
    {
        int taskId = (int)SpecialTaskId.Bounty;
        RemoveCustomTask(taskId);
    }

    public void AddPreviewSeasonTask(bool fireEvent = true)
    {
        int taskId = (int)SpecialTaskId.PreviewSeaosn;
        AddCustomTask(taskId, TaskTypes.PreviewSeasonTask, TaskSourceType.PreviewSeaosn, fireEvent, EnumFunctionId.Season);
    }

    public void RemovePreviewSeasonTask()
    {
        int taskId = (int)SpecialTaskId.PreviewSeaosn;
        RemoveCustomTask(taskId);
    }

    /// <summary>
    /// Adds a placeholder task with one empty target, unless the key exists or the gating function
    /// is closed. EnumFunctionId.None skips the gate. fireEvent false suppresses the ADD event, as
    /// used during snapshot reloads.
    /// </summary>
    public void AddCustomTask(int taskId, TaskTypes type, TaskSourceType sourcesType, bool fireEvent = true, EnumFunctionId funID = EnumFunctionId.None)
    {
        if (_taskDic.ContainsKey(taskId))
            return;
        if (funID == EnumFunctionId.None || Singleton<FunOpenManager>.Instance.CheckFunOpen(funID, false))
        {
            PerTask perTask = new PerTask() { TaskID = taskId, TaskType = (int)type };
            perTask.TaskTarget.Add(new PerTaskTarget());
            TaskData taskData = new TaskData(perTask, sourcesType);
            _taskDic.Add(taskId, taskData);
            if (fireEvent)
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.NtfUpdateTaskOpt, new UIEventParm.UpdateTaskOpt(TaskOpt.ADD, taskId));
        }
    }

    /// <summary>
    /// Sends the DELETE event only if the key was present.
    /// </summary>
    public void RemoveCustomTask(int taskId)
    {
        if (_taskDic.ContainsKey(taskId))
        {
            RemoveNormalTask(taskId);
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.NtfUpdateTaskOpt, new UIEventParm.UpdateTaskOpt(TaskOpt.DELETE, taskId));
        }

    }

    /// <summary>
    /// Uses the first World-type convey found for the map. If none exists, conveyId stays 0 and
    /// nothing happens. After the level check and progress bar, the transfer is sent and walking to
    /// targetPos is queued for the next scene load.
    /// </summary>
    public void ConveyToMapThenWalk(string mapCode, Vector3 targetPos, Action func, float ignoreDistance)
    {
        int conveyId = 0;
        int needLv = 0;
        var list = Singleton<DaoManager>.Instance.QueryAll(DBName.ConveyDB);
        for (int i = 0; i < list.Count; i++)
        {
            ConveyMeta info = list[i] as ConveyMeta;
            if (info.MapID == int.Parse(mapCode) && info.Type == EnumConveyType.World)
            {
                conveyId = info.idx;
                needLv = info.NeedLv;
                break;
            }
        }
        if (conveyId != 0)
        {
            if (needLv > Singleton<HeroModel>.Instance.GetLevel())
            {
                Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("QuickTransProto_6");
                return;
            }
            Singleton<ToolManager>.Instance.ShowTransferProgramBar(() =>
            {
                Singleton<CharModule>.Instance.SendTransmitReq(conveyId, 2);
                _sceneChangeCall = () =>
                {
                    Singleton<AIFindPathModel>.Instance.StartFindPath(targetPos, ignoreDistance, func, false, false, true, true, true, 100f);
                };
            }, -1f, "MainViewTihsi_3");
        }
    }

    /// <summary>
    /// Records whether the round view should open when the reply arrives. The request body is null.
    /// </summary>
    public void SendRollTaskNewAccept(bool isOpenRoundTaskView = false)
    {
        _isOpenRoundTaskView = isOpenRoundTaskView;
        MonoSingleton<HallConnector>.Instance.SendGSMessage(ClientCmdDef.C_ROLLTASKNEW_ACCEPT, null);
    }

    /// <summary>
    /// Counts the message and forwards its fields unchanged to AddRollTask.
    /// </summary>
    private void OnRollTaskNewInfo(IMessage message)
    {
        receiveDataCount++;
        RollTaskNew data = message as RollTaskNew;
        AddRollTask(data.Rollid, data.Levelid, data.Taskid, data.Tasktype, data.Taskstate, data.Taskneed);
    }
}
