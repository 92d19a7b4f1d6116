/*
 * Shows the current round task in a panel: its description with step counts, the per-round and
 * final reward lists, a ten-round progress bar, a button that starts the task and a
 * privilege-limited quick-finish button. Task data must arrive through SetData before OnShow or an
 * event calls UpdateView, because UpdateView reads mTaskData directly. _rollId remembers the last
 * round seen. When SetData sees a higher round it switches to auto mode, and UpdateBtnTitle then
 * runs a countdown through a timer that OnTimer ends by starting the task. The panel closes itself
 * when roll data disappears, when round 10 is over, or when the player leaves a normal map or
 * enters a dungeon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FairyGUI;
using UnityEngine;
using Proto;
using DG.Tweening;

public class ComRoundTaskView : UIViewBase
{
    GButton mBtnClose;
    GTextField mTaskName;
    GTextField mTaskNumProcess;
    GList mRewardList;
    GButton mGoBtn;
    GImage mIsGet;
    GImage mIsGetOnce;
    GProgressBar mTaskProcess;
    GTextField mProcessNum;
    GList mBigRewardList;
    GGraph mGraph;
    /// <summary>
    /// Current task; set only by SetData and read by UpdateView, the go button and OnTimer.
    /// </summary>
    TaskData mTaskData;
    GButton btnFinish;
    GTextField countText;
    /// <summary>
    /// Countdown for the auto-start button, set to 3 by SetData or from UpdateBtnTitle's argument,
    /// and lowered by one on every OnTimer tick.
    /// </summary>
    int leftTime;
    /// <summary>
    /// Round id from the previous SetData; OnHide resets it to 0, so the first SetData after
    /// reopening never starts the auto-start countdown.
    /// </summary>
    int _rollId;
    /// <summary>
    /// Created on first use in UpdateBtnTitle, restarted with ReTimer afterwards, paused when the
    /// countdown runs out, and stopped and dropped in OnHide.
    /// </summary>
    Timer timer;
    /// <summary>
    /// Raised when a quick finish is requested so that the next SetData skips the auto-start
    /// countdown; OnShow and that SetData clear it.
    /// </summary>
    bool _isRushCompletion;

    public override void OnCreate(object obj = null)
    {
        mBtnClose = view.GetChild("btnClose").asButton;
        mBtnClose.onClick.Set(() =>
        {
            Hide();
        });

        mTaskName = view.GetChild("taskName").asTextField;
        mTaskNumProcess = view.GetChild("taskNumProcess").asTextField;

        mRewardList = view.GetChild("reward").asList;
        mRewardList.itemRenderer = OnRewardItemRender;

        mGoBtn = view.GetChild("gotoBtn").asButton;
        mGoBtn.onClick.Set(OnClickGoBtn);

        mIsGet = view.GetChild("isGet").asImage;
        mIsGet.visible = false;
        mIsGetOnce = view.GetChild("isGetOnce").asImage;
        mIsGetOnce.visible = false;
        mTaskProcess = view.GetChild("taskProcess").asProgress;
        mProcessNum = view.GetChild("processNum").asTextField;

        mBigRewardList = view.GetChild("bigreward").asList;
        mBigRewardList.itemRenderer = OnRewardBigItemRender;

        mGraph = view.GetChild("maskGraph").asGraph;
        mGraph.visible = false;
        mGraph.onClick.Set(() =>
        {
            Hide();
        });

        btnFinish = view.GetChild("btnFinish").asButton;
        btnFinish.onClick.Set(OnClickBtnFinish);

        countText = view.GetChild("countText").asTextField;
    }

    /// <summary>
    /// Checks the "finishrolltask" privilege allowance. With none, a confirm dialog offers to open
    /// the privilege view at that privilege's index, if the privilege function is open. With the
    /// allowance used up, a tip is shown. Otherwise a quick finish is requested.
    /// </summary>
    void OnClickBtnFinish(EventContext context)
    {

        int privilegeProgress = Singleton<RechargeModule>.Instance.GetPrivilege("finishrolltask");
        if (privilegeProgress <= 0)
        {
            string privilegeTitle = Singleton<RechargeModule>.Instance.GetPrivilegeDesc("finishrolltask");
            int index = Singleton<RechargeModule>.Instance.GetPrivilegeIndex("finishrolltask");
            Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), string.Format(LanguageManager.Get("PrivilegeView_17"), privilegeTitle),
                () =>
                {
                    if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Privilege))
                        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.PrivilegeView, 0, false, index, true);
                });
            return;
        }
        // Example: with an allowance of 3, a used count of 3 shows the tip and a used count of 2
        // goes on to the request.
        if (Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_PrivilegeV3_FinishRollTaskNum) >= privilegeProgress)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("PrivilegeTips_1"));
            return;
        }

        // Set before the request so the next SetData does not start the auto-start countdown for
        // the round that follows.
        _isRushCompletion = true;
        Singleton<ToolManager>.Instance.StopMainViewProgramBar();
        Singleton<RechargeModule>.Instance.QuickFinishRollTask();
    }

    void OnClickGoBtn(EventContext context)
    {
        Singleton<TaskModule>.Instance.SetCurrentRollTaskState(RollTaskState.AutoTask);
        Singleton<TaskModule>.Instance.StartHandleTask(mTaskData);
    }

    List<ItemInfo> rewardList;
    List<ItemInfo> bigrewardList;
    /// <summary>
    /// Both renderers index into lists that UpdateView fills before it sets numItems, and both
    /// treat each item as a CommonItemCom.
    /// </summary>
    void OnRewardItemRender(int index, GObject item)
    {
        (item as CommonItemCom).SetData(rewardList[index].itemId, rewardList[index].itemCount);
        (item as CommonItemCom).AddClickShowTip();
    }
    void OnRewardBigItemRender(int index, GObject item)
    {
        (item as CommonItemCom).SetData(bigrewardList[index].itemId, bigrewardList[index].itemCount);
        (item as CommonItemCom).AddClickShowTip();
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        _isRushCompletion = false;
        UpdateView();
    }

    /// <summary>
    /// Returning the state to None makes a later UpdateBtnTitle show the plain button title instead
    /// of a countdown.
    /// </summary>
    public override void OnHide()
    {
        _rollId = 0;
        Singleton<TaskModule>.Instance.SetCurrentRollTaskState(RollTaskState.None);
        if (timer != null)
        {
            timer.Stop();
            timer = null;
        }
    }

    //轮次小任务接取判断
    public void SetData(TaskData taskData)
    {
        Logger.LogWarning("SetData");

        mTaskData = taskData;
        //先判断是否是由一个小任务结束转换而来，如果是，则直接传送，不显示预告自动进行小任务。
        if (!_isRushCompletion && _rollId != 0 && mTaskData.rollId > _rollId)
        {
            Singleton<TaskModule>.Instance.SetCurrentRollTaskState(RollTaskState.AutoTask);
            leftTime = 3;
        }
        _rollId = mTaskData.rollId;

        // The quick-finish flag suppresses only one SetData.
        if (_isRushCompletion)
        {
            _isRushCompletion = false;
        }
    }

    void UpdateView(object obj = null)
    {
        LoopMissionDao loopMissionDao = Singleton<DaoManager>.Instance.GetDao(DBName.LoopMissionDB) as LoopMissionDao;
        // A rollId of 0 means there is no round to show, so the panel closes without drawing.
        if (mTaskData.rollId == 0)
        {
            Hide();
            return;
        }
        string taskDesc = loopMissionDao.GetTaskDesc(mTaskData.rollId, mTaskData.levelId, mTaskData.rollTaskId);
        //进度数量
        int taskStep = mTaskData.GetTaskStep();
        var str = new StringBuilder();
        str.Append(string.Format(LanguageManager.Get("RollTaskName"), taskDesc));
        // The step count follows the localized task name inside colour markup, for example "(2 /
        // 5)" with the 2 coloured.
        str.Append(string.Format("([color=#7be527]{0}[/color] / {1})", mTaskData.GetTaskStepNum(taskStep), mTaskData.GetTaskStepTotalNum(taskStep)));
        mTaskName.text = str.ToString();

        //当前进度
        rewardList = loopMissionDao.GetRollTaskReward(mTaskData.rollId, mTaskData.levelId);
        bigrewardList = loopMissionDao.GetRollTaskFinialReward(mTaskData.rollId, mTaskData.levelId);
        // numItems is set only after both lists are assigned, because setting it makes each list
        // render its items through the renderers above.
        mRewardList.numItems = rewardList.Count;
        mBigRewardList.numItems = bigrewardList.Count;

        mTaskProcess.max = 10;
        //确定当前进度
        int curProg = 0;
        //判断是不是当前进度已经全部完成
        if (mTaskData.rollId == 10)
        {
            if (mTaskData.IsTaskOver())
            {
                //全完成了
                curProg = 10;
            }
            else
            {
                curProg = mTaskData.rollId - 1;
            }
        }
        else
        {
            // Progress is the number of finished rounds: rollId 4 gives 3/10, and only round 10
            // with IsTaskOver true gives 10/10.
            curProg = mTaskData.rollId - 1;
        }
        mTaskProcess.value = curProg;
        mProcessNum.text = Math.Min(curProg, 10).ToString() + "/" + 10.ToString();

        // The received mark appears once all ten rounds are done.
        mIsGet.visible = curProg >= 10;
        mIsGetOnce.visible = curProg > 10;
        mRewardList.visible = curProg <= 10;

        //切换任务按钮文字
        UpdatCountText();
        UpdateBtnTitle();
    }

    void UpdatCountText(PropertyData.Property property = null)
    {
        //购买次数并且可购买飞升
        int privilegeProgress = Singleton<RechargeModule>.Instance.GetPrivilege("finishrolltask");
        int privilegeCur = privilegeProgress - (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_PrivilegeV3_FinishRollTaskNum);
        if (privilegeProgress > 0)
        {
            countText.text = $"({Math.Max(0, privilegeCur)}/{privilegeProgress})";
        }
        else
        {
            countText.text = "";
        }
    }

    /// <summary>
    /// 更新按钮显示文本
    /// </summary>
    void UpdateBtnTitle(object obj = null)
    {
        // In AutoTask mode OnTimer writes the button title on every tick; in any other state the
        // title comes from the RollButtonTitle_ key for the numeric state value.
        if (Singleton<TaskModule>.Instance.currentRollTaskState == RollTaskState.AutoTask)
        {
            if (obj != null)
            {
                //立即做任务
                leftTime = (int)obj;
            }
            if (timer == null)
            {
                timer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimer, true, "");
            }
            else
            {
                // An existing timer is restarted instead of creating a second one.
                timer.ReTimer();
            }
        }
        else
        {
            //立即做任务
            mGoBtn.title = LanguageManager.Get($"RollButtonTitle_{(int)Singleton<TaskModule>.Instance.currentRollTaskState}");
        }
    }

    /// <summary>
    /// Example: from leftTime 3 the ticks show 2, 1 and 0. The fourth tick reaches -1, pauses the
    /// timer, and then either shows a tip off a normal map or switches to Transmit and starts the
    /// task.
    /// </summary>
    void OnTimer(float arg1, bool arg2)
    {
        leftTime--;
        if (leftTime < 0)
        {
            if (timer != null)
            {
                timer.Pause();
            }
            if (!Singleton<MapModel>.Instance.IsNormalMap())
            {
                Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("RollTaskTip_8"));
                // Returning here leaves the timer paused and the title unchanged until
                // UpdateBtnTitle runs again.
                return;
            }
            Singleton<TaskModule>.Instance.SetCurrentRollTaskState(RollTaskState.Transmit);
            Singleton<TaskModule>.Instance.StartHandleTask(mTaskData);
        }
        // The title template for the current state is formatted with leftTime, so after the switch
        // the title is drawn from the Transmit key.
        mGoBtn.title = string.Format(LanguageManager.Get($"RollButtonTitle_{(int)Singleton<TaskModule>.Instance.currentRollTaskState}"), leftTime);
    }

    /// <summary>
    /// Every listener added here is removed in OnRemoveUIListener; the property listener keeps the
    /// quick-finish count current.
    /// </summary>
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.ON_NEW_TASK, OnNewTask);
        AddListener(UIEventType.NtfUpdateTaskOpt, OnNtfUpdateTaskOpt);
        AddListener(UIEventType.OnUpdateRoundTaskView, OnUpdateRoundTaskView);
        AddListener(UIEventType.Dungeon_UpdateInfo, OnDugeonUpdateInfo);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(PropCode.Attr_PrivilegeV3_FinishRollTaskNum, UpdatCountText);
    }
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.ON_NEW_TASK, OnNewTask);
        RemoveListener(UIEventType.NtfUpdateTaskOpt, OnNtfUpdateTaskOpt);
        RemoveListener(UIEventType.OnUpdateRoundTaskView, OnUpdateRoundTaskView);
        RemoveListener(UIEventType.Dungeon_UpdateInfo, OnDugeonUpdateInfo);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener((int)PropCode.Attr_PrivilegeV3_FinishRollTaskNum, UpdatCountText);
    }

    /// <summary>
    /// A current dungeon info means a dungeon was entered, which closes the panel.
    /// </summary>
    void OnDugeonUpdateInfo(object obj)
    {
        if (Singleton<DungeonModel>.Instance.curDungeonInfo != null)
        {
            Hide();
        }
    }

    /// <summary>
    /// Only closes the panel when the roll data is gone or round 10 is finished; it does not
    /// redraw.
    /// </summary>
    void OnNewTask(object obj)
    {
        //切换下一个任务
        if (Singleton<TaskModule>.Instance.currentRollData == null)
        {
            Hide();
            return;
        }
        if (Singleton<TaskModule>.Instance.currentRollData.rollId == 10 && Singleton<TaskModule>.Instance.currentRollData.IsTaskOver())
        {
            Hide();
            return;
        }
    }

    /// <summary>
    /// SetData must run before UpdateView so the redraw uses the new task and the countdown SetData
    /// set. The round-10 check reads the module's current roll data, not the passed task.
    /// </summary>
    void OnUpdateRoundTaskView(object obj)
    {
        if (!Singleton<MapModel>.Instance.IsNormalMap())
        {
            Hide();
            return;
        }
        TaskData taskData = (TaskData)obj;
        if (taskData != null)
        {
            //刷新任务的时候判断下一个任务是否是结束了，如果是，则关闭UI
            if (Singleton<TaskModule>.Instance.currentRollData.rollId == 10 && Singleton<TaskModule>.Instance.currentRollData.IsTaskOver())
            {
                Hide();
                return;
            }

            SetData(taskData);
            UpdateView();
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// 任务更新
    /// </summary>
    void OnNtfUpdateTaskOpt(object obj)
    {
        // Same exit checks as OnNewTask, then a redraw with the task last passed to SetData.
        if (Singleton<TaskModule>.Instance.currentRollData == null)
        {
            Hide();
            return;
        }

        if (Singleton<TaskModule>.Instance.currentRollData.rollId == 10 && Singleton<TaskModule>.Instance.currentRollData.IsTaskOver())
        {
            Hide();
            return;
        }

        UpdateView();
    }
}
