/*
 * Wraps one task the server sent as a PerTask and keeps a SubTarget entry for each of its steps.
 * It answers the UI's questions by combining that progress with static table rows. Normal and
 * NormalAccept tasks read TaskDB rows keyed by task id and step. Roll tasks parse the
 * ':'-separated fields of one '|' entry in a LoopMissionMeta Target string, chosen through
 * SetRollTaskId. Most queries take a 1-based step, where 0 means the current step from
 * GetTaskStep. Server progress goes into curStatus, while showStatus is a display count that
 * UpdateShowTaskStep recomputes.
 */
using Proto;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using NetCmd;

/// <summary>
/// Progress on one step of a task. curStatus is the progress the server reports, totalTaskState is
/// the amount needed, and showStatus is a display count that UpdateShowTaskStep fills in for
/// item-giving steps. startTime is the value GetStartTime returns for the current step.
/// </summary>
public class SubTarget
{
    public int taskID;
    public int taskSubID;
    public int showStatus; // 用于客户端展示用
    public int curStatus;
    public int totalTaskState; // 总量
    public int startTime;

    public SubTarget(int taskID, int taskSubID, int showStatus, int curStatus, int totalTaskState,int startTime)
    {
        this.taskID = taskID;
        this.taskSubID = taskSubID;
        this.showStatus = showStatus;
        this.curStatus = curStatus;
        this.totalTaskState = totalTaskState;
        this.startTime = startTime;
    }
}

public class TaskData
{
    /// <summary>
    /// These identify a Roll task's row and entry. LoopMissionDao.ConvertId combines rollId and
    /// levelId into the LoopMissionDB key, and rollTaskId picks the 1-based '|' entry of that row's
    /// Target string. All three stay 0 until SetRollTaskId is called.
    /// </summary>
    public int rollId;
    public int levelId;
    public int rollTaskId;

    public int TaskID { get; private set; }
    public int TaskType { get; private set; }
    public TaskSourceType SourceType { get; private set; }

    /// <summary>
    /// Element i holds step i + 1, in the order the server sent the steps. Methods that take a step
    /// read it at index step - 1.
    /// </summary>
    private List<SubTarget> taskTarget = new List<SubTarget>();

    /// <summary>
    /// Builds the step list from the message, with showStatus set to 0 before UpdateShowTaskStep
    /// recomputes it. That refresh only changes anything for Normal tasks whose step type is
    /// giveitem.
    /// </summary>
    public TaskData(NetCmd.PerTask perTask, TaskSourceType sourceType)
    {
        TaskID = perTask.TaskID;
        TaskType = perTask.TaskType;
        SourceType = sourceType;
        // For a task that is only offered and not yet taken, the type sent by the server is
        // replaced by the Type of the task's step-1 row in TaskDB.
        if (sourceType == TaskSourceType.NormalAccept)
        {
            GameData data = new GameData() { { "taskId", TaskID }, { "taskStep", 1 } };
            TaskMeta meta = Singleton<DaoManager>.Instance.Query(DBName.TaskDB, data, true) as TaskMeta;
            TaskType = meta.Type;
        }
        
        taskTarget.Clear();
        for (int i = 0; i < perTask.TaskTarget.Count; i++)
        {
            SubTarget data = new SubTarget(perTask.TaskID, perTask.TaskTarget[i].TaskSubID, 0, perTask.TaskTarget[i].CurStatus, perTask.TaskTarget[i].TotalTaskState, perTask.TaskTarget[i].StartTime);
            taskTarget.Add(data);
            // Called after the add, so the index the step resolves to is already present.
            UpdateShowTaskStep(i + 1);
        }
    }

    /// <summary>
    /// Copies the server's CurStatus onto every local step with the same sub id. A message for
    /// another task is ignored, sub ids with no local step are skipped, and showStatus is left
    /// unchanged.
    /// </summary>
    public void UpdateNormalTask(PerTask perTask)
    {
        if (TaskID == perTask.TaskID)
        {
            foreach(var a in perTask.TaskTarget)
            {
                int subID = a.TaskSubID;
                foreach(var b in taskTarget)
                {
                    if(b.taskSubID == subID)
                    {
                        b.curStatus = a.CurStatus;
                    }
                }
            }
        }
    }

    /// <summary>
    /// True only for a Normal task whose step (the current one when 0 is passed) is of type
    /// giveitem and whose displayed item count has reached the required amount, such as showStatus
    /// 5 against totalTaskState 5.
    /// </summary>
    public bool CheckGiveItem(int step = 0)
    {
        if (step == 0)
        {
            step = GetTaskStep();
        }

        if (SourceType == TaskSourceType.Normal)
        {
            string taskType = GetSubTaskType(step);
            if (taskType == "giveitem")
            {
                SubTarget subTaget = taskTarget[step - 1];
                if (subTaget != null)
                {
                    return subTaget.showStatus >= subTaget.totalTaskState;
                }
            }
        }

        return false;
    }


    /// <summary>
    /// 更新客户端展示任务进度，仅收集品实时显示拥有道具数量
    /// </summary>
    /// <param name="step"></param>
    public void UpdateShowTaskStep(int step = 0)
    {
        if (step == 0)
        {
            step = GetTaskStep();
        }

        // Other sources and other step types keep whatever showStatus they already had.
        if (SourceType == TaskSourceType.Normal)
        {
            string taskType = GetSubTaskType(step);
            if (taskType == "giveitem")
            {
                SubTarget subTask = taskTarget[step - 1];
                if (subTask != null)
                {
                    // Once every step is complete, the display is pinned at the full amount, so
                    // spending the items afterwards does not lower it.
                    if (IsTaskOver())
                    {
                        subTask.showStatus = subTask.totalTaskState;
                    }
                    else
                    {
                        // The step's AimList is read as a single item id, and the item count from
                        // ItemModel is capped at the target: owning 3 of 5 shows 3, owning 8 shows
                        // 5. A non-numeric AimList makes Convert.ToInt32 throw.
                        int itemId = Convert.ToInt32(GetAimList(step));
                        int ownCount = (int)Singleton<ItemModel>.Instance.GetItemCount(itemId, false);
                        subTask.showStatus = Math.Min(subTask.totalTaskState, ownCount);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the 1-based index of the first step whose progress is below its target. Offered
    /// tasks and camp tasks are fixed at step 1. Example: steps at 3/3, 1/5 and 0/2 give 2. When
    /// every step is done the last index is returned, and an empty list gives 0.
    /// </summary>
    public int GetTaskStep()
    {
        if (SourceType == TaskSourceType.NormalAccept)
        {
            return 1;
        }

        if (TaskType == (int)TaskTypes.CampTask)
        {
            return 1;
        }

        for(int i = 0; i < taskTarget.Count; i++)
        {
            SubTarget subtarget = taskTarget[i];
            if (subtarget.curStatus < subtarget.totalTaskState)
            {
                return i + 1;
            }
        }

        return taskTarget.Count;
    }

    /// <summary>
    /// A task is complete when it has been taken, has at least one step, and every step has a
    /// non-zero target that curStatus has reached. Steps at 2/2 and 5/5 are complete, while 2/2 and
    /// 0/0 are not.
    /// </summary>
    public bool IsTaskOver()
    {
        if (GetTaskIsAccept())
        {
            return false;
        }

        if (taskTarget.Count == 0)
        {
            return false;
        }

        foreach (var subTarget in taskTarget)
        {
            if (subTarget.totalTaskState == 0)
            {
                return false;
            }

            if (subTarget.curStatus < subTarget.totalTaskState)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Step 0 means the current step. A target of 0 counts as not finished, the same rule
    /// IsTaskOver uses. Otherwise the step is finished once curStatus reaches totalTaskState.
    /// </summary>
    public bool IsSubTaskOver(int subTaskId)
    {
        if (taskTarget.Count == 0)
        {
            return false;
        }

        subTaskId = subTaskId !=0 ? subTaskId : GetTaskStep();
        
        SubTarget subTarget = taskTarget[subTaskId - 1];
        if (subTarget == null)
        {
            return true;
        }

        if (subTarget.totalTaskState == 0)
        {
            return false;
        }

        return subTarget.curStatus >= subTarget.totalTaskState;
    }

    /// <summary>
    /// Returns the current progress count of the given step, or 0 for a task with no steps.
    /// </summary>
    public int GetTaskStepNum(int subTaskId)
    {
        if (taskTarget.Count == 0)
        {
            return 0;
        }

        subTaskId = subTaskId != 0 ? subTaskId : GetTaskStep();

        SubTarget subTarget = taskTarget[subTaskId - 1];
        if (subTarget != null)
        {
            return subTarget.curStatus;
        }

        return 0;
    }

    /// <summary>
    /// Sets a step's progress from the client side. Unlike the getters, step 0 is ignored here
    /// instead of meaning the current step, and the value is stored without being compared to the
    /// target.
    /// </summary>
    public void ClientUpdateTaskStep(int subTaskId, int stepNum)
    {
        if (subTaskId == 0)
        {
            return;
        }

        SubTarget subTarget = taskTarget[subTaskId - 1];
        if (subTarget != null)
        {
            subTarget.curStatus = stepNum;
        }
    }

    /// <summary>
    /// Returns the amount the given step requires, where step 0 means the current step.
    /// </summary>
    public int GetTaskStepTotalNum(int subTaskId)
    {
        subTaskId = subTaskId != 0 ? subTaskId : GetTaskStep();

        SubTarget subTarget = taskTarget[subTaskId - 1];
        if (subTarget != null)
        {
            return subTarget.totalTaskState;
        }

        Logger.LogDebug(string.Format("任务不存在，id:{0}", subTaskId));        
        return 0;
    }

    public bool GetTaskIsAccept()
    {
        return SourceType == TaskSourceType.NormalAccept;
    }

    public TaskSourceType getTaskSourceType()
    {
        return SourceType;
    }

    public int getTaskType()
    {
        return TaskType;
    }

    /// <summary>
    /// Maps the task type to a display category through TaskModule's ShowTaskType table.
    /// </summary>
    public ShowType GetShowTaskType()
    {
        return Singleton<TaskModule>.Instance.ShowTaskType[(TaskTypes)TaskType];
    }

    /// <summary>
    /// Looks up the TaskDB row for this task and step, where step 0 means the current step. Roll
    /// tasks have no TaskDB row and get null, which is why the Roll branches elsewhere read
    /// LoopMissionDB instead.
    /// </summary>
    public TaskMeta GetTaskMeta(int subTaskId = 0)
    {        
        subTaskId = subTaskId == 0 ? GetTaskStep() : subTaskId;
        GameData data = new GameData() { { "taskId", TaskID }, { "taskStep", subTaskId } };

        if (SourceType == TaskSourceType.Roll)
        {
            return null;
        }

        return Singleton<DaoManager>.Instance.Query(DBName.TaskDB, data, false) as TaskMeta;
    }

    /// <summary>
    /// Sources without a TaskDB row, and a missing row, give the string "0" rather than null or an
    /// empty string.
    /// </summary>
    public string GetTaskMapCode(int subTaskId)
    {
        if(SourceType == TaskSourceType.Normal || SourceType == TaskSourceType.NormalAccept)
        {
            var taskMeta = GetTaskMeta(subTaskId);
            if (taskMeta != null)
            {
                return taskMeta.NpcMap;
            }
        }

        return 0.ToString();
    }

    public string GetTaskNpcName(int subTaskId = 0)
    {
        if (SourceType == TaskSourceType.Normal || SourceType == TaskSourceType.NormalAccept)
        {
            var taskMeta = GetTaskMeta(subTaskId);
            if (taskMeta != null)
            {
                // The row's NpcCode is the key into NpcListDB for the display name. Sources
                // without a row return an empty string.
                var npc = Singleton<DaoManager>.Instance.Query(DBName.NpcListDB, taskMeta.NpcCode, true) as NpcListMeta;
                return npc.NpcName;
            }
        }

        return "";
    }

    public string GetTaskNpcCode(int subTaskId = 0)
    {
        if (SourceType == TaskSourceType.Normal || SourceType == TaskSourceType.NormalAccept)
        {
            var taskMeta = GetTaskMeta(subTaskId);
            if (taskMeta != null)
            {
                return taskMeta.NpcCode;
            }
        }

        return "";
    }

    /// <summary>
    /// The table stores the position as NpcX, NpcH and NpcY. NpcH goes into the Vector3's y and
    /// NpcY into its z, and Vector3.zero is returned when there is no row.
    /// </summary>
    public Vector3 GetTaskNpcPos(int subTaskId)
    {
        if (SourceType == TaskSourceType.Normal || SourceType == TaskSourceType.NormalAccept)
        {
            var taskMeta = GetTaskMeta(subTaskId);
            if (taskMeta != null)
            {
                Vector3 pos = new Vector3(taskMeta.NpcX, taskMeta.NpcH, taskMeta.NpcY);
                return pos;
            }
        }

        return Vector3.zero;
    }


    public string GetTaskAimNpc(int subTaskId = 0)
    {
        if (SourceType == TaskSourceType.Normal || SourceType == TaskSourceType.NormalAccept)
        {
            var taskMeta = GetTaskMeta(subTaskId);
            if (taskMeta != null)
            {
                return taskMeta.AimNpc;
            }
        }

        return null;
    }
    public string GetTaskAimMapCode(int subTaskId = 0)
    {
        if (SourceType == TaskSourceType.Normal || SourceType == TaskSourceType.NormalAccept)
        {
            var taskMeta = GetTaskMeta(subTaskId);
            if (taskMeta != null)
            {
                return taskMeta.AimMap;
            }
        }

        // Roll tasks take the map from a convey entry. Field 5 of the chosen ':'-separated Target
        // entry is a ConveyDB id, and that row's MapID is returned as text.
        if (SourceType == TaskSourceType.Roll)
        {
            int taId = LoopMissionDao.ConvertId(rollId, levelId);
            LoopMissionMeta meta = Singleton<DaoManager>.Instance.Query(DBName.LoopMissionDB, taId, true) as LoopMissionMeta;
            if (meta != null)
            {
                string conveyIdStr = meta.Target.Split("|")[rollTaskId - 1].Split(":")[5];
                ConveyMeta convey = Singleton<DaoManager>.Instance.Query(DBName.ConveyDB, int.Parse(conveyIdStr), true) as ConveyMeta;
                if (convey != null)
                {
                    return convey.MapID.ToString();
                }
            }
        }

        return null;
    }

    public Vector3 GetTaskTargetPos(int subTaskId)
    {
        if (SourceType == TaskSourceType.Normal ||SourceType == TaskSourceType.NormalAccept)
        {
            var taskMeta = GetTaskMeta(subTaskId);
            if (taskMeta != null)
            {
                Vector3 pos = new Vector3(taskMeta.AimX, taskMeta.AimH, taskMeta.AimY);
                return pos;
            }
        }

        if (SourceType == TaskSourceType.Roll)
        {
            int taId = LoopMissionDao.ConvertId(rollId, levelId);
            LoopMissionMeta meta = Singleton<DaoManager>.Instance.Query(DBName.LoopMissionDB, taId, true) as LoopMissionMeta;
            if (meta != null)
            {
                string conveyIdStr = meta.Target.Split("|")[rollTaskId - 1].Split(":")[5];
                ConveyMeta convey = Singleton<DaoManager>.Instance.Query(DBName.ConveyDB, int.Parse(conveyIdStr), true) as ConveyMeta;
                string[] pos = convey.Coordinate.Split(",");
                // The convey Coordinate is three comma-separated integers, each scaled by 0.0001.
                // The second value goes into z and the third into y, so "10000,20000,5000" becomes
                // (1, 0.5, 2).
                return new Vector3(int.Parse(pos[0]) * 0.0001f, int.Parse(pos[2]) * 0.0001f, int.Parse(pos[1]) * 0.0001f);
            }
        }

        return Vector3.zero;
    }

    /// <summary>
    /// 任务下的子任务类型
    /// </summary>
    /// <param name="subTaskId"></param>
    /// <returns></returns>
    public string GetSubTaskType(int subTaskId = 0)
    {
        // Normal and accepted tasks return the step row's TaskType text, such as the "giveitem"
        // and "Conversation" values this class compares against.
        if (SourceType == TaskSourceType.Normal || SourceType == TaskSourceType.NormalAccept)
        {
            var taskMeta = GetTaskMeta(subTaskId);
            if (taskMeta != null)
            {
                return taskMeta.TaskType;
            }
        }

        if (SourceType == TaskSourceType.Roll)
        {
            int taId = LoopMissionDao.ConvertId(rollId, levelId);
            LoopMissionMeta meta = Singleton<DaoManager>.Instance.Query(DBName.LoopMissionDB, taId, true) as LoopMissionMeta;
            if (meta != null)
            {
                string rollTaskItem = meta.Target.Split("|")[rollTaskId - 1];
                string[] items = rollTaskItem.Split(":");
                // Field 1 of the Roll entry is a number: 1 or 3 maps to "KillMonster", 2 maps to
                // "Conversation", and any other value falls through to null.
                int killOrConversationType = int.Parse(items[1]);
                if (killOrConversationType == 1 || killOrConversationType == 3)
                {
                    return "KillMonster";
                }

                if (killOrConversationType == 2)
                {
                    return "Conversation";
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Each source has its own name table: TaskDB for Normal and accepted tasks; PracticeDailyDB
    /// for DailyRoll and Bounty, queried with the current season stage and a fixed type number; and
    /// LoopMissionDao for Roll. Other sources get null.
    /// </summary>
    public string GetTaskName(int subTaskId = 0)
    {
        if (SourceType == TaskSourceType.Normal || SourceType == TaskSourceType.NormalAccept)
        {
            var taskMeta = GetTaskMeta(subTaskId);
            if (taskMeta != null)
            {
                return taskMeta.TaskName;
            }
        }
        else if (SourceType == TaskSourceType.DailyRoll)
        {
			PracticeDailyDao dbDao = Singleton<DaoManager>.Instance.GetDao(DBName.PracticeDailyDB) as PracticeDailyDao;
            int dbStage = Singleton<SeasonModel>.Instance.GetCurStage();
            PracticeDailyMeta dbMeta = dbDao.QueryBySeaonStageAndType(dbStage, 112);
            if (dbMeta != null)
            {
                return dbMeta.EventName;
            }
        }
        else if (SourceType == TaskSourceType.Bounty)
        {
			PracticeDailyDao dbDao = Singleton<DaoManager>.Instance.GetDao(DBName.PracticeDailyDB) as PracticeDailyDao;
            int dbStage = Singleton<SeasonModel>.Instance.GetCurStage();
            PracticeDailyMeta dbMeta = dbDao.QueryBySeaonStageAndType(dbStage, 9);
            if (dbMeta != null)
            {
                return dbMeta.EventName;
            }
        }
        else if (SourceType == TaskSourceType.Roll)
        {
            return (Singleton<DaoManager>.Instance.GetDao(DBName.LoopMissionDB) as LoopMissionDao).GetTaskTitle(rollId, levelId, rollTaskId);
        }

        return null;
    }

    /// <summary>
    /// 获取任务描述
    /// </summary>
    /// <param name="isMain">是否是主线</param>
    /// <returns></returns>
    public string GetDescription(bool isMain)
    {
        // An offered task shows a fixed language string. A Normal task shows only the current
        // step's text when the task is parallel or the main view asks, and otherwise lists every
        // step. Other sources, and tasks with no current TaskDB row, get an empty string.
        int curSubtaskId = GetTaskStep();
        string value = string.Empty;

        if (GetTaskMeta() == null)
        {
            return value;
        }

        // A task counts as parallel when the Operation of its step-1 row is 0.
        bool isParalleTasks = IsParalleTasks();  // 是否为并行任务
        if (SourceType == TaskSourceType.NormalAccept)
        {
            if ((TaskTypes)TaskType == TaskTypes.NewModuleTask)
            {
                value = LanguageManager.Get("MainTaskViewContent");
            }
            else
            {
                value = LanguageManager.Get("MainTaskViewTips");
            }
        }
        else if (SourceType == TaskSourceType.Normal)
        {
            if (isParalleTasks)  // 如果是并行任务须特殊处理
            {
                SubTarget subTask = taskTarget[curSubtaskId - 1];
                TaskMeta taskMeta = GetTaskMeta(curSubtaskId);
                value = GetDes(subTask, taskMeta);
                // Outside the main view, the step's Target notes follow its text on a new line
                // when they are present.
                if (!isMain)
                {
                    string targetNotes = taskMeta.Target;
                    if (!string.IsNullOrEmpty(targetNotes))
                    {
                        value += "\n\r" + targetNotes;
                    }
                }
            }
            else if (isMain)
            {
                SubTarget subTask = taskTarget[curSubtaskId - 1];
                TaskMeta taskMeta = GetTaskMeta(curSubtaskId);
                value = GetDes(subTask, taskMeta);
            }
            else
            {
                // Each step that has a row adds its text followed by its Target notes, and entries
                // after the first are separated by a line break. Steps without a row are skipped.
                for (int index = 0; index < taskTarget.Count; index++)     // 遍历每一条子任务的描述
                {
                    SubTarget subTask = taskTarget[index];
                    TaskMeta taskMeta = GetTaskMeta(index + 1);
                    if (taskMeta != null)
                    {
                        string targetNotes = taskMeta.Target;
                        if (!string.IsNullOrEmpty(value))
                        {
                            value += "\n\r";
                        }
                        value += GetDes(subTask, taskMeta) + "\n\r" + targetNotes;
                    }
                }
            }
        }

        return value;
    }

    // 判断子任务是否完成，组成当前显示字符串
    private string GetDes(SubTarget subTask, TaskMeta subTaskMeta)
    {
        // Returns null when either the step or its row is missing.
        if (subTask == null || subTaskMeta == null)
        {
            return null;
        }

        string des = string.Empty;
        string subTaskType = subTaskMeta.TaskType;
        // Conversation steps and all story tasks show the plain description. Other steps add
        // progress, giving text such as "Description(3/5)". Item-giving steps use showStatus, the
        // owned count, while the rest use the server's curStatus.
        if (subTaskType == "Conversation" || TaskType == (int)TaskTypes.StoryTask)
        {
            des = subTaskMeta.Description;
        }
        else
        {
            int curState = 0;
            if (subTaskType == "giveitem")
            {
                curState = subTask.showStatus;
            }
            else
            {
                curState = subTask.curStatus;
            }
            des = string.Format("{0}({1}/{2})", subTaskMeta.Description, curState, subTask.totalTaskState);
        }

        return des;
    }

    private bool IsParalleTasks()
    {
        if (SourceType == TaskSourceType.Normal || SourceType == TaskSourceType.NormalAccept)
        {
            var taskMeta = GetTaskMeta(1);
            if(taskMeta != null)
            {
                // Only the step-1 row is checked, so one flag covers the whole task. Other sources
                // count as not parallel.
                return taskMeta.Operation == 0;
            }
        }

        return false;
    }


    public string GetTaskDescription(int subTaskId = 0)
    {
        // Here step 0 means step 1, not the current step, so the first row's description is used
        // unless a step is given.
        subTaskId = subTaskId == 0 ? 1 : subTaskId;
        string value = string.Empty;
        if (SourceType == TaskSourceType.Normal || SourceType == TaskSourceType.NormalAccept)
        {
            var taskMeta = GetTaskMeta(subTaskId);
            if (taskMeta != null)
            {
                return taskMeta.TaskDescription;
            }
        }

        return value;
    }

    public bool GetIsOnly(int subTaskId = 0)
    {
        if (SourceType == TaskSourceType.Normal || SourceType == TaskSourceType.NormalAccept)
        {
            var taskMeta = GetTaskMeta(subTaskId);
            if (taskMeta != null)
            {
                return taskMeta.Only == 1;
            }
        }

        return false;
    }

    public int GetOperation(int subTaskId)
    {
        if (SourceType == TaskSourceType.Normal || SourceType == TaskSourceType.NormalAccept)
        {
            var taskMeta = GetTaskMeta(subTaskId);
            if (taskMeta != null)
            {
                return taskMeta.Operation;
            }
        }
        // Roll tasks have no TaskDB row and report the fixed operation 2. Other sources without a
        // row report 0.
        if (SourceType == TaskSourceType.Roll)
        {
            return 2;
        }

        return 0;
    }

    public string GetAimList(int subTaskId = 0)
    {
        if (SourceType == TaskSourceType.Normal || SourceType == TaskSourceType.NormalAccept)
        {
            var taskMeta = GetTaskMeta(subTaskId);
            if (taskMeta != null)
            {
                return taskMeta.AimList; 
            }
        }

        if (SourceType == TaskSourceType.Roll)
        {
            int taId = LoopMissionDao.ConvertId(rollId, levelId);
            LoopMissionMeta meta = Singleton<DaoManager>.Instance.Query(DBName.LoopMissionDB, taId, true) as LoopMissionMeta;
            if (meta != null)
            {
                // Field 2 of the chosen Roll Target entry is returned as the aim list.
                return meta.Target.Split("|")[rollTaskId - 1].Split(":")[2];
            }
        }

        return null;
    }

    public string getParameter(int subTaskId)
    {
        if (SourceType == TaskSourceType.Normal || SourceType == TaskSourceType.NormalAccept)
        {
            var taskMeta = GetTaskMeta(subTaskId);
            if (taskMeta != null)
            {
                return taskMeta.Parameter;
            }
        }
        
        return null;
    }

    /// <summary>
    /// Submit == 1, in the task row or in the LoopMissionDB row for Roll tasks, means the task
    /// submits on its own. When no row is found the method returns true.
    /// </summary>
    public bool IsAutoSubmitTask(int subTaskId = 0)
    {
        if (SourceType == TaskSourceType.Normal || SourceType == TaskSourceType.NormalAccept)
        {
            var taskMeta = GetTaskMeta(subTaskId);
            if (taskMeta != null)
            {
                return taskMeta.Submit == 1;
            }
        }

        if (SourceType == TaskSourceType.Roll)
        {
            int taId = LoopMissionDao.ConvertId(rollId, levelId);
            LoopMissionMeta meta = Singleton<DaoManager>.Instance.Query(DBName.LoopMissionDB, taId, true) as LoopMissionMeta;
            if (meta != null)
            {
                return meta.Submit == 1;
            }
        }

        return true;
    }

    /// <summary>
    /// Same lookup as IsAutoSubmitTask but on Kind, and it also returns true when no row is found.
    /// </summary>
    public bool IsAutoNextTask(int subTaskId = 0)
    {
        if (SourceType == TaskSourceType.Normal || SourceType == TaskSourceType.NormalAccept)
        {
            var taskMeta = GetTaskMeta(subTaskId);
            if (taskMeta != null)
            {
                return taskMeta.Kind == 1;
            }
        }

        if (SourceType == TaskSourceType.Roll)
        {
            int taId = LoopMissionDao.ConvertId(rollId, levelId);
            LoopMissionMeta meta = Singleton<DaoManager>.Instance.Query(DBName.LoopMissionDB, taId, true) as LoopMissionMeta;
            if (meta != null)
            {
                return meta.Kind == 1;
            }
        }

        return true;
    }

    /// <summary>
    /// 获得任务奖励
    /// </summary>
    /// <param name="subTaskId"></param>
    /// <returns></returns>
    public List<ItemInfo> GetTaskReward(int subTaskId = 0)
    {
        if (SourceType == TaskSourceType.Normal || SourceType == TaskSourceType.NormalAccept)
        {
            var taskMeta = GetTaskMeta(subTaskId);
            if (taskMeta != null)
            {
                string awardStr = taskMeta.Reward;
                // An empty Reward string gives null rather than an empty list, so callers have to
                // handle null.
                if (string.IsNullOrEmpty(awardStr))
                {
                    return null;
                }
                return Singleton<ToolManager>.Instance.GetAwardData(awardStr);
            }
        }

        return null;
    }

    /// <summary>
    /// A current step of type Conversation can be submitted right away, whatever its progress
    /// counts. Otherwise every step has to be complete.
    /// </summary>
    public bool IsTaskCanSubmit()
    {
        if (GetSubTaskType() == "Conversation")
        {
            return true;
        }

        return IsTaskOver();
    }

    /// <summary>
    /// Roll progress is kept only in the first step, so the task needs at least one target before
    /// this is called.
    /// </summary>
    public void UpdateRollTask(int curState)
    {
        taskTarget[0].curStatus = curState;
    }

    /// <summary>
    /// This has to run before any Roll lookup, because those lookups index Target entries with
    /// rollTaskId - 1.
    /// </summary>
    public void SetRollTaskId(int rollId, int levelId, int rollTaskId)
    {
        this.rollId = rollId;
        this.levelId = levelId;
        this.rollTaskId = rollTaskId;
    }

    /// <summary>
    /// Roll tasks parse field 5 of their Target entry with int.Parse. Other sources read Convey
    /// from the current step's row, and 0 means nothing was found.
    /// </summary>
    public int GetConveyId()
    {
        if (SourceType == TaskSourceType.Roll)
        {
            int taId = LoopMissionDao.ConvertId(rollId, levelId);
            LoopMissionMeta meta = Singleton<DaoManager>.Instance.Query(DBName.LoopMissionDB, taId, true) as LoopMissionMeta;
            if (meta != null)
            {
                string rollTaskItem = meta.Target.Split("|")[rollTaskId - 1];
                string[] items = rollTaskItem.Split(":");
                return int.Parse(items[5]);
            }
        }
        else
        {
            var taskMeta = GetTaskMeta();
            if(taskMeta != null)
            {
                return taskMeta.Convey;
            }
        }

        return 0;
    }

    /// <summary>
    /// 任务排序，数值越小越前
    /// </summary>
    /// <returns></returns>
    public long GetSort()
    {
        // Each task type has a fixed rank: main 10, daily 15, story 20, branch 30, camp 40,
        // section 50, FathionTask 60 and any other type 70. Echo boss tasks use TaskQuality from
        // PurifyOklaTaskDB instead, or 0 when that row is missing, so they can land anywhere in
        // this order.
        if (TaskType == (int)TaskTypes.MainTask)
        {
            return 10;
        }
        else if (TaskType == (int)TaskTypes.DailyTask)
        {
            return 15;
        }
        else if (TaskType == (int)TaskTypes.StoryTask)
        {
            return 20;
        }
        else if (TaskType == (int)TaskTypes.BranchTask)
        {
            return 30;
        }
        else if(TaskType == (int)TaskTypes.CampTask)
        {
            return 40;
        }
        else if (TaskType == (int)TaskTypes.SectionTask)
        {
            return 50;  //主题任务
        }
        else if (TaskType == (int)TaskTypes.FathionTask)
        {
            return 60;
        }
        else if (TaskType == (int)TaskTypes.EchoBossTask)
        {
            PurifyOklaTaskMeta meta = Singleton<DaoManager>.Instance.Query(DBName.PurifyOklaTaskDB, TaskID, true) as PurifyOklaTaskMeta;
            if (meta == null)
            {
                return 0;
            }
            return meta.TaskQuality;
        }

        return 70;
    }

    /// <summary>
    /// The task is hidden when the current step's row has IFhide set to 1. A missing row means the
    /// task is not hidden.
    /// </summary>
    public bool IsHideInUI()
    {
        var taskMeta = GetTaskMeta();
        return taskMeta != null && taskMeta.IFhide == 1;
    }

    /// <summary>
    /// A sub menu is offered only when the current row has non-empty Help text.
    /// </summary>
    public bool IsShowSubMenu()
    {
        var taskMeta = GetTaskMeta();
        return taskMeta != null && !string.IsNullOrEmpty(taskMeta.Help);
    }
    public int GetDuring()
    {
        var taskMeta = GetTaskMeta();
        if (taskMeta != null)
        {
            return taskMeta.Duration;
        }

        return 0;
    }

    /// <summary>
    /// 大秘境开始时间
    /// </summary>
    /// <returns></returns>
    public int GetStartTime()
    {
        // The empty check comes first because GetTaskStep returns 0 for an empty list, and the
        // lookup would then use index -1.
        if (taskTarget.Count == 0)
        {
            return 0;
        }

        int subTaskId = GetTaskStep();

        return taskTarget[subTaskId - 1].startTime;
    }

    public bool IsShowTime()
    {
        // A timer shows when the current step has a start time and its row has a duration.
        // Otherwise, a task with no current row shows one only for the PreviewSeaosn source, and a
        // task with a row shows one only when its Type is 12 and it has been taken.
        if(GetStartTime() > 0 && GetDuring() > 0)
        {
            return true;
        }

        var taskMeta = GetTaskMeta();
        if(taskMeta == null)
        {
			return SourceType == TaskSourceType.PreviewSeaosn;
        }
        else
        {
			return taskMeta.Type == 12 &&  !(SourceType == TaskSourceType.NormalAccept);
        }
    }

    /// <summary>
    /// 根据任务ID 获取收集品角度
    /// </summary>
    public float GetTaskCollectAngleY(int subTaskId = 0)
    {
        if (SourceType == TaskSourceType.Normal || SourceType == TaskSourceType.NormalAccept)
        {
            var taskMeta = GetTaskMeta(subTaskId);
            if (taskMeta != null && (!string.IsNullOrEmpty(taskMeta.ClientParam)))
            {
                // ClientParam is parsed as the angle with float.Parse, which throws on text that
                // is not a number. No row, or empty text, gives 0.
                return float.Parse(taskMeta.ClientParam);
            }
        }
        return 0;
    }
}
