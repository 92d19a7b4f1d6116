/*
 * Shows the task panel: a tree of task groups and tasks, plus the selected task's type, name,
 * description, target and rewards, and a button that starts the task. OnShow takes an optional
 * TaskData to select; with none, the first main task is picked. Init builds the group nodes once,
 * then UpdateUI clears and refills the task nodes under the first group before filling the detail
 * fields from _currentTask. The tree renderer records each rendered component against its node in
 * _listTreeItem, so OnClickItem can map a click back to a task, switch _currentTask and refresh.
 * UpdateTaskUI sets _type, which GetEverydayState and UpdateRewardItem read afterwards, and
 * GotoBtnOnClick dispatches on the task's source type before hiding the panel.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class TaskView : UIPanelBase
{
    /// <summary>
    /// Sets up the panel once: the tree renderer, the click handler, the reward list renderer and
    /// the go button are bound here, so later shows only reload data.
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uimid.btnClose);
        InitBackImg(_uimid.bg, "UI/AABigPic/common_bg.png");
        InitBackImg(_uimid.bg2, "UI/AABigPic/rw_bg.png");
        _uimid.taskList.asTree.treeNodeRender = OnItemRender;
        _uimid.taskList.onClickItem.Add(OnClickItem);
        _uimid.awardList.itemRenderer = OnRewardItemRender;
        _uimid.btnGo.onClick.Set(GotoBtnOnClick);
    }

    public override void OnInitUIMid()
    {
        _uimid = new MidTaskView(view);
    }

    public override void OnShow(object obj = null)
    {
        // The cast accepts null, which Init treats as "pick a task"; an argument that is not a
        // TaskData makes the cast throw.
        TaskData tData = (TaskData) obj;
        Init(tData);
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }

    public override void OnHide()
    {
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }

    /// <summary>
    /// A non-null argument becomes the current task. With null, the first entry of the main task
    /// list is chosen, and an empty list leaves _currentTask null so UpdateTaskUI blanks the text
    /// fields. InitList must run before UpdateUI because UpdateListData adds task nodes under the
    /// first group node that InitList creates.
    /// </summary>
    void Init(TaskData taskData)
    {
        if (taskData != null)
        {
            _currentTask = taskData;
        }
        else
        {
            _currentTask = null;
            var taskDatas = Singleton<TaskModule>.Instance.GetTasksByShowType(ShowType.Main);
            if (taskDatas.Count > 0)
            {
                _currentTask = taskDatas[0];
            }
        }

        InitList();
        UpdateUI();
    }


    /// <summary>
    /// Old task nodes are removed before the list is refilled, otherwise each refresh would append
    /// duplicates; the detail pane is filled last from _currentTask.
    /// </summary>
    void UpdateUI()
    {
        ClearTree();
        UpdateListData();
        UpdateTaskUI();
    }

    private MidTaskView _uimid;
    private TaskData _currentTask;
    private List<TabData> _titleGroup;
    private TaskHandleType _type;
    private List<ItemInfo> _rewardItems;
    /// <summary>
    /// Maps each rendered tree item component to the node it shows; it is filled in OnItemRender
    /// and read in OnClickItem, since the click event only carries the component.
    /// </summary>
    private Dictionary<GComponent, GTreeNode> _listTreeItem = new Dictionary<GComponent, GTreeNode>();


    /// <summary>
    /// Group nodes are added only on the first call, while _titleGroup is still null; GetTaskGroup
    /// then caches the list, so reopening the panel reuses the same nodes. SetGroupNode runs every
    /// time so the expanded group follows the current task.
    /// </summary>
    void InitList()
    {
        if (_titleGroup == null)
        {
            var groups = GetTaskGroup();
            for (int i = 0; i < groups.Count; i++)
            {
                GTreeNode groupNode= new GTreeNode(true);
                groupNode.data = groups[i];
                _uimid.taskList.asTree.rootNode.AddChild(groupNode);
            }
        }

        SetGroupNode();
    }

    void ClearTree()
    {
        if (_titleGroup == null)
        {
            return;
        }
        for (int i = 0; i < _titleGroup.Count; i++)
        {
            // Group nodes sit at the root in the same order as _titleGroup, so entry i of the list
            // is child i of the root.
            GTreeNode groupNode = _uimid.taskList.asTree.rootNode.GetChildAt(i);
            int childCount = groupNode.numChildren;
            if (childCount > 0)
            {
               // RemoveChildren takes an inclusive range, so 0 to childCount-1 drops every task
               // node while the group node itself stays.
               groupNode.RemoveChildren(0, childCount-1);
            }
        }
    }

    /// <summary>
    /// Every task from GetTaskList goes under the first group node, whatever its show type, in the
    /// sorted order.
    /// </summary>
    void UpdateListData()
    {
        var taskDatas = GetTaskList();
        GTreeNode groupNode = _uimid.taskList.asTree.rootNode.GetChildAt(0);
        for (int i = 0; i < taskDatas.Count; i++)
        {
            TaskData taskData = taskDatas[i];
            GTreeNode taskNode = new GTreeNode(false);
            taskNode.data = taskData;
            groupNode.AddChild(taskNode);
        }
    }

    /// <summary>
    /// With no current task only the four text fields are cleared; the button title and reward list
    /// keep what they last showed.
    /// </summary>
    void UpdateTaskUI()
    {
        if (_currentTask == null)
        {
            _uimid.taskName.text = string.Empty;
            _uimid.typeName.text = string.Empty;
            _uimid.taskDes.text = string.Empty;
            _uimid.taskTarget.text = string.Empty;
            return;
        }
        
        // _type must be set before GetEverydayState is called further down and in
        // UpdateRewardItem, since both read it.
        if (_currentTask.GetTaskIsAccept())
        {
            _type = TaskHandleType.Accept;
            
        }
        else
        {
            _type = TaskHandleType.TaskDic;
        }

        // The button has three titles: one for an accepted task, and otherwise one each for a
        // finished and an unfinished task, judged by IsTaskOver.
        if (_type == TaskHandleType.Accept)
        {
            _uimid.btnGo.title = LanguageManager.Get("TaskView_11");
        }
        else
        {
            if (_currentTask.IsTaskOver())
            {
                _uimid.btnGo.title = LanguageManager.Get("TaskView_9");
            }
            else
            {
                _uimid.btnGo.title = LanguageManager.Get("TaskView_10");
            }
        }
        
        // An accepted everyday task shows fixed localized texts instead of its own name and
        // description, and UpdateRewardItem then hides its rewards.
        if (GetEverydayState())
        {
            _uimid.typeName.text = LanguageManager.Get("MainTaskTabType_3");
            _uimid.taskName.text = LanguageManager.Get("MainTaskView_title");
            _uimid.taskDes.text = LanguageManager.Get("MainTaskView_content");
            _uimid.taskTarget.text = LanguageManager.Get("MainTaskView_title");
        }
        else if (_currentTask.SourceType == TaskSourceType.DailyRoll)
        {
            _uimid.typeName.text = LanguageManager.Get("MainTaskTabType_1");
            

            PracticeDailyDao practiceDailyDao = (PracticeDailyDao)Singleton<DaoManager>.Instance.GetDao(DBName.PracticeDailyDB);
            
            int curSeasonStage = Singleton<SeasonModel>.Instance.GetCurStage();
            PracticeDailyMeta meta = practiceDailyDao.QueryBySeaonStageAndType(curSeasonStage, RecommendType.Manor);
            // Returning here skips UpdateRewardItem, so the name, target, description and reward
            // list keep the previous task's content; only typeName has been updated.
            if (meta == null)
            {
                return;
            }
            
            string eventName = meta.EventName;
            _uimid.taskName.text = eventName;
            var rollId = _currentTask.rollId;
            // The progress text puts the colored rollId over a fixed total of 10, e.g. rollId 4
            // gives "(4 / 10)" with the 4 colored.
            string progress = $"([color=#7be527]{rollId}[/color] / 10)";
            string title = LanguageManager.Get("TaskType_" + ((int)TaskTypes.TaskRoll).ToString()) + eventName + " " + progress;
            _uimid.taskTarget.text = title;
            _uimid.taskDes.text = meta.Explain;

        }
        else if (_currentTask.SourceType == TaskSourceType.Bounty)
        {
            _uimid.typeName.text = LanguageManager.Get("MainTaskTabType_1");
            PracticeDailyDao practiceDailyDao = (PracticeDailyDao)Singleton<DaoManager>.Instance.GetDao(DBName.PracticeDailyDB);
            int curSeasonStage = Singleton<SeasonModel>.Instance.GetCurStage();
            PracticeDailyMeta meta = practiceDailyDao.QueryBySeaonStageAndType(curSeasonStage, RecommendType.Bounty);
            if (meta == null)
            {
                return;
            }
            string eventName = meta.EventName;
            _uimid.taskName.text = eventName;
            // Bounty progress comes from the bounty module rather than the task itself, e.g. 3
            // done of a maximum of 5 shows "(3 / 5)".
            int progress  = Singleton<BountyTaskModule>.Instance.CurCompleteNum;
            string schedule = $"([color=#7be527]{progress}[/color] / {Singleton<BountyTaskModule>.Instance.MaxCompleteNum})";
            string title = LanguageManager.Get("TaskType_" + ((int)TaskTypes.TaskBounty).ToString()) + eventName + " " + schedule;
            _uimid.taskTarget.text = title;
            _uimid.taskDes.text = meta.Explain;
        }
        else if (_currentTask.SourceType == TaskSourceType.Roll)
        {
            _uimid.typeName.text = LanguageManager.Get("MainTaskTabType_1");

            LoopMissionDao loopMissionDao = (LoopMissionDao)Singleton<DaoManager>.Instance.GetDao(DBName.LoopMissionDB);
            string taskTitle = loopMissionDao.GetTaskTitle(_currentTask.rollId, _currentTask.levelId, _currentTask.rollTaskId);
            
            string title = LanguageManager.Get("TaskType_" + ((int)TaskTypes.TaskRoll).ToString()) + taskTitle;
            _uimid.taskName.text = title;
            // The schedule shows the count for the current step over that step's total, both read
            // from the task.
            int curStep = _currentTask.GetTaskStep();
            string schedule = $"([color=#7be527]{_currentTask.GetTaskStepNum(curStep)}[/color] / {_currentTask.GetTaskStepTotalNum(curStep)})";
            // Loop-mission texts are looked up by rollId, levelId and rollTaskId together; the
            // same description serves as the target line, with the step schedule appended, and as
            // the description.
            _uimid.taskTarget.text = loopMissionDao.GetTaskDesc(_currentTask.rollId, _currentTask.levelId, _currentTask.rollTaskId) + schedule;
            _uimid.taskDes.text = loopMissionDao.GetTaskDesc(_currentTask.rollId, _currentTask.levelId, _currentTask.rollTaskId);
        }
        else
        {
            // Other sources use the task's own texts; the type label maps Main and Branch to their
            // own keys and every other show type to the third key.
            ShowType showType = _currentTask.GetShowTaskType();
            if (showType == ShowType.Main)
            {
                _uimid.typeName.text = LanguageManager.Get("MainTaskTabType_1");
            }
            else if (showType == ShowType.Branch)
            {
                _uimid.typeName.text = LanguageManager.Get("MainTaskTabType_2");
            }
            else
            {
                _uimid.typeName.text = LanguageManager.Get("MainTaskTabType_3");
            }

            _uimid.taskName.text = _currentTask.GetTaskName();
            _uimid.taskDes.text = _currentTask.GetTaskDescription();
            _uimid.taskTarget.text = _currentTask.GetDescription(false);
        }
        
        
        // Reached only by branches that did not return early.
        UpdateRewardItem();
    }

    

    void UpdateRewardItem()
    {
        // A null reward list returns before anything changes, leaving _rewardItems and the list's
        // item count from the previous task.
        List<ItemInfo> rewards =_currentTask.GetTaskReward();
        if (rewards == null)
        {
            return;
        }
        _rewardItems = rewards;
        if (GetEverydayState())
        {
            _uimid.awardList.numItems = 0;
            return;
        }
        // Setting numItems makes the list call OnRewardItemRender for each index, which is why
        // _rewardItems is assigned first.
        _uimid.awardList.numItems = _rewardItems.Count;
    }


    /// <summary>
    /// Called for each shown node. The same template serves group headers and task rows, and the
    /// cUI controller switches between them: page 0 shows the header name, page 1 the task button.
    /// </summary>
    void OnItemRender(GTreeNode node, GComponent obj)
    {
        _listTreeItem[obj] = node;
        TabData groupData = node.data as TabData;
        if (groupData != null&&groupData.isParent==true)
        {
            var ctrl = obj.GetController("cUI");
            ctrl.selectedIndex = 0;
            obj.GetChild("typeName").text = groupData.name;
        }
        else
        {
            var ctrl = obj.GetController("cUI");
            ctrl.selectedIndex = 1;
            GButton bottomObj = obj.GetChild("taskItem").asButton;
            TaskData taskData = node.data as TaskData;
            if (taskData != null)
            {
                // The task name is colored through TypeColor, looked up by the task's TaskType.
                // The row is marked selected only when its TaskID matches the current task, so a
                // refresh moves the highlight.
                bottomObj.title = Singleton<ToolManager>.Instance.GetColorStr(taskData.GetTaskName(), Singleton<TaskModule>.Instance.TypeColor[(TaskTypes)taskData.TaskType]);
                if (_currentTask != null && _currentTask.TaskID == taskData.TaskID)
                {
                    bottomObj.selected = true;
                }
                else
                {
                    bottomObj.selected = false;
                }
            }
        }
    }

    /// <summary>
    /// Uses the component-to-node map from OnItemRender to find the clicked node. Group headers
    /// carry TabData, so the as-cast yields null and the click is ignored, as is a click on the
    /// task already shown.
    /// </summary>
    void OnClickItem(EventContext context)
    {
        GComponent obj = context.data as GComponent;
        GTreeNode node = _listTreeItem[obj];
        TaskData taskData = node.data as TaskData;
        if (taskData!=null)
        {
            if (_currentTask == null||_currentTask.TaskID!=taskData.TaskID)
            {
                _currentTask = taskData;
                // SetGroupNode runs before UpdateUI, so the new task's group is expanded before
                // the tree is rebuilt.
                SetGroupNode();
                UpdateUI();
            }
        }
    }

    void GotoBtnOnClick()
    {
        if (_currentTask == null)
        {
            return;
        }
        
        // Whatever branch runs here, execution still reaches Hide at the end. The StartHandleTask
        // call at the end runs only when no branch has already handled the task.
        bool handled = false;
        // For Roll tasks the new-task event is broadcast first. StartHandleTask then runs once
        // either way: inside the branch when automatic roll handling is on, otherwise through the
        // final check.
        if (_currentTask.SourceType == TaskSourceType.Roll)
        {
            MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.ON_NEW_TASK,_currentTask);
            if (Singleton<TaskModule>.Instance.isAutoRollTask)
            {
                Singleton<TaskModule>.Instance.StartHandleTask(_currentTask);
                handled = true;
            }
            
        }
        else if (_currentTask.SourceType == TaskSourceType.DailyRoll)
        {
            // DailyRoll always counts as handled. Without current roll data the hero is sent along
            // a path to the scene and position given; otherwise the module's current roll data is
            // handled instead of _currentTask.
            handled = true;
            if ( Singleton<TaskModule>.Instance.currentRollData ==null)
            {
                Singleton<AIFindPathModel>.Instance.StartFindPath("1", new Vector3(122f, 14.7f, 187f), null, 0,null);
            }
            else
            {
                Singleton<TaskModule>.Instance.StartHandleTask(Singleton<TaskModule>.Instance.currentRollData);
            }
          
        }
        else if (_currentTask.SourceType == TaskSourceType.Bounty)
        {
            //  前往城主府领取悬赏任务。
            MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.BountyTaskView,needBack:true);
        }
        
        // Bounty tasks leave handled false, so after the bounty panel opens the task is also
        // passed to StartHandleTask, as is any source type not listed above.
        if (!handled)
        {
            Singleton<TaskModule>.Instance.StartHandleTask(_currentTask);
        }
        Hide();
    }

    /// <summary>
    /// Fills reward slot index from _rewardItems; an index past the end of the list leaves the slot
    /// as it was.
    /// </summary>
    void OnRewardItemRender(int index, GObject obj)
    {
        CommonItemCom itemCom = (CommonItemCom)obj.asCom;
        if (_rewardItems != null && index<_rewardItems.Count)
        {
            itemCom.SetData(_rewardItems[index].itemId,_rewardItems[index].itemCount);
            itemCom.AddClickShowTip();
        }
     
    }
    
    /// <summary>
    /// True only when the last UpdateTaskUI found the task accepted and its TaskType is
    /// TaskEveryday; _currentTask must be non-null.
    /// </summary>
    bool GetEverydayState()
    {
        int type = _currentTask.TaskType;
        if (_type == TaskHandleType.Accept&&type ==(int)TaskTypes.TaskEveryday)
        {
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// Builds the group list lazily: a non-empty cached list is returned as is, otherwise one Main
    /// header is added. The tree therefore has a single group, whose index 0 matches Main in
    /// SetGroupNode.
    /// </summary>
    List<TabData> GetTaskGroup()
    {
        if (_titleGroup != null && _titleGroup.Count>0)
        {
            return _titleGroup;
        }

        if (_titleGroup == null)
        {
            _titleGroup = new List<TabData>();
        }
        TabData titleMain =new TabData();
        titleMain.isParent = true;
        titleMain.type = ShowType.Main;
        titleMain.name = LanguageManager.Get("TaskView_12");
        _titleGroup.Add(titleMain);
        return _titleGroup;
    }

    List<TaskData> GetTaskList()
    {
        List<TaskData> taskDatas = Singleton<TaskModule>.Instance.GetTasksByShowType(ShowType.Main,true);
        // Sorts ascending by GetSort; List.Sort is not stable, so tasks with equal sort values may
        // come out in any order.
        taskDatas.Sort((a, b) =>
        {
            if (a.GetSort() < b.GetSort())
            {
                return -1;
            }
            else if (a.GetSort() == b.GetSort())
            {
                return 0;
            }
            else
            {
                return 1;
            }
        });
        return taskDatas;
    }

    /// <summary>
    /// Expands only the group whose position equals the index mapped from the current task's show
    /// type (Main 0, Branch 1, others 2) and collapses the rest. With no current task the expansion
    /// state is left untouched. _titleGroup and its group nodes must already exist, which InitList
    /// ensures.
    /// </summary>
    void SetGroupNode()
    {
        if (_currentTask != null)
        {
            ShowType showType = _currentTask.GetShowTaskType();
            int groupShowType;
            if (showType == ShowType.Main)
            {
                groupShowType = 0;
            }
            else if (showType == ShowType.Branch)
            {
                groupShowType = 1;
            }
            else
            {
                groupShowType = 2;
            }
            for (int i = 0; i < _titleGroup.Count; i++)
            {
                GTreeNode groupNode= _uimid.taskList.asTree.rootNode.GetChildAt(i);
                if (i == groupShowType)
                {
                    groupNode.expanded = true;
                }
                else
                {
                    groupNode.expanded = false;
                }
            }
            
        }
        
    }

    public override void OnAddUIListener()
    {
    }

    public override void OnRemoveUIListener()
    {
    }
}
