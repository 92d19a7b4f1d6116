/*
 * Shows the activity battle pass task list as two tabs, daily and season, and lets the player jump
 * to a task's screen or claim its reward. RefreshPage reads all activity-type task configs and
 * keeps the ones for the current activity config. It groups them by TaskType into nowAllTask,
 * sorted so that completed-but-unclaimed tasks come first, then unfinished ones, then claimed
 * ones. It then sets each list's numItems, and the two item renderers draw rows from nowAllTask
 * and read live progress from BattlePassModel. RefreshPage runs on show and again on each
 * BattlePassRefresh event, so a successful claim reorders the lists.
 */
using FairyGUI;
using System.Collections.Generic;
using NetCmd;

public class ActivityBattlePassMissionView : UIPanelBase
{
    private MidActivityBattlePassMissionView _uiMid;

    
    /// <summary>
    /// Task configs grouped by TaskType: key 1 feeds dailyContentList and key 3 feeds
    /// seasonContentList. RefreshPage recreates both keys on every run, so the renderers can index
    /// them directly.
    /// </summary>
    private Dictionary<int, List<PassTaskMeta>> nowAllTask = new Dictionary<int, List<PassTaskMeta>>();
    /// <summary>
    /// Number of claimed tasks per TaskType, kept at the tail of each list in nowAllTask;
    /// RefreshPage uses it to insert unfinished tasks just ahead of that claimed block.
    /// </summary>
    private Dictionary<int, int> finishedTaskNums = new Dictionary<int, int>();

    private GButton _mBtnDaily;
    private GButton _mBtnSeason;
    /// <summary>
    /// Fetched and hidden in OnCreate and given no content, so only the daily and season tabs are
    /// ever shown.
    /// </summary>
    private GButton _mBtnWeek;

    public override void OnInitUIMid()
    {
        _uiMid = new MidActivityBattlePassMissionView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);

        _mBtnDaily = _uiMid.btnList.asCom.GetChild("btnDaily").asButton;
        _mBtnSeason = _uiMid.btnList.asCom.GetChild("btnSeason").asButton;
        _mBtnWeek = _uiMid.btnList.asCom.GetChild("btnWeek").asButton;
        _mBtnWeek.visible = false;
        var dailyBtn = (GComponent)_uiMid.btnList.asCom.GetChild("btnDaily").asButton;
        // Both the "title" and "title1" text fields of each tab button get the same localized
        // label.
        dailyBtn.GetChild("title").asTextField.text = LanguageManager.Get("BattlePassDailyTab");
        dailyBtn.GetChild("title1").asTextField.text = LanguageManager.Get("BattlePassDailyTab");
        var seasonBtn = (GComponent)_uiMid.btnList.asCom.GetChild("btnSeason").asButton;
        seasonBtn.GetChild("title").asTextField.text = LanguageManager.Get("BattlePassDailySeaonTab");
        seasonBtn.GetChild("title1").asTextField.text = LanguageManager.Get("BattlePassDailySeaonTab");

        // The lists stay empty until RefreshPage sets numItems, which makes FairyGUI call these
        // renderers once per row.
        _uiMid.dailyContentList.itemRenderer = OnDailyContentListRender;
        _uiMid.seasonContentList.itemRenderer = OnSeasonContentListRender;

        // The same button references are unbound in OnDestroy, which is why they are kept in
        // fields.
        Singleton<RedManager>.Instance.AddObjectBind(_mBtnDaily, 30);
        Singleton<RedManager>.Instance.AddObjectBind(_mBtnSeason, 31);
        
    }

    public override void OnDestroy()
    {
        Singleton<RedManager>.Instance.RemoveObjectBind(_mBtnDaily);
        Singleton<RedManager>.Instance.RemoveObjectBind(_mBtnSeason);
        base.OnDestroy();
    }

    /// <summary>
    /// Draws one season-tab row from nowAllTask[3][index]; an index past the list's end leaves the
    /// row untouched.
    /// </summary>
    private void OnSeasonContentListRender(int index, GObject item)
    {
        GComponent comItem = item as GComponent;

        if (index < this.nowAllTask[3].Count)
        {
            PassTaskMeta taskCfg = this.nowAllTask[3][index];
            if (taskCfg != null)
            {
                Controller statusCtlr = comItem.GetController("cTaskSatuts");
                Controller isSeasonTaskCtlr = comItem.GetController("cIsSeasonMission");
                GTextField textTaskName = comItem.GetChild("textTaskName").asTextField;
                GTextField textFinishTimes = comItem.GetChild("textFinishTimes").asTextField;
                PassPortTaskData data = Singleton<BattlePassModel>.GetInstance().GetActivityTaskStatus(taskCfg.ID);
                CommonItemCom showReward = comItem.GetChild("reward") as CommonItemCom;
                // The reward widget shows the task's Experience value as its amount.
                showReward.SetData(803, taskCfg.Experience, false, true, false);
                showReward.AddClickShowTip();
                GButton btnGo = comItem.GetChild("btnGo").asButton;
                GButton btnGet = comItem.GetChild("btnGet").asButton;
                // 设置文本
                textTaskName.text = taskCfg.TaskDescription.Replace("%s", taskCfg.Num.ToString());
                isSeasonTaskCtlr.selectedIndex = 0;

                // Status controller: 3 once the reward was taken (Geted > 0), 2 when progress
                // Value has reached Num, otherwise 0.
                if (data != null)
                {
                    if (data.Geted > 0)
                    {
                        statusCtlr.selectedIndex = 3;
                    }
                    else
                    {
                        if (data.Value >= taskCfg.Num)
                        {
                            statusCtlr.selectedIndex = 2;
                        }
                        else
                        {
                            statusCtlr.selectedIndex = 0;
                        }
                    }
                    textFinishTimes.SetVar("nowCount", data.Value.ToString()).SetVar("allCount", taskCfg.Num.ToString()).FlushVars();
                }
                else
                {
                    // With no status record from the model, the task shows as not started with
                    // progress 0/Num.
                    statusCtlr.selectedIndex = 0;
                    textFinishTimes.SetVar("nowCount", "0").SetVar("allCount", taskCfg.Num.ToString()).FlushVars();
                }

                // 设置按钮点击事件
                btnGo.onClick.Set(() =>
                {
                    if (taskCfg.UIName == "" || string.IsNullOrEmpty(taskCfg.UIName))
                    {
                        // An empty or null UIName means there is no screen to open, so the task's
                        // Notice text is shown as a tip.
                        Singleton<ToolManager>.Instance.ShowLineTip(taskCfg.Notice);
                    }
                    else
                    {
                        var str = taskCfg.UIName;
                        // UIName holds a numeric interface id; after jumping, this panel is
                        // closed.
                        Singleton<InterfaceJumpManager>.Instance.JumpInterface(int.Parse(str));
                        Hide();
                    }


                });
                btnGet.onClick.Set(() =>
                {
                    // Only sends the claim request; the row updates when the next
                    // BattlePassRefresh event reruns RefreshPage.
                    Singleton<BattlePassModule>.Instance.SendGetActivityPassTaskRewardReq(taskCfg.ID);
                });
            }
        }
    }

    /// <summary>
    /// Same drawing and click handling as the season renderer, but reads daily tasks from
    /// nowAllTask[1].
    /// </summary>
    private void OnDailyContentListRender(int index, GObject item)
    {
        GComponent comItem = item as GComponent;

        if (index < this.nowAllTask[1].Count)
        {
            PassTaskMeta taskCfg = this.nowAllTask[1][index];
            if (taskCfg != null)
            {
                Controller statusCtlr = comItem.GetController("cTaskSatuts");
                Controller isSeasonTaskCtlr = comItem.GetController("cIsSeasonMission");
                GTextField textTaskName = comItem.GetChild("textTaskName").asTextField;
                GTextField textFinishTimes = comItem.GetChild("textFinishTimes").asTextField;
                PassPortTaskData data = Singleton<BattlePassModel>.GetInstance().GetActivityTaskStatus(taskCfg.ID);
                CommonItemCom showReward = comItem.GetChild("reward") as CommonItemCom;
                showReward.SetData(803, taskCfg.Experience, false, true, false);
                showReward.AddClickShowTip();
                GButton btnGo = comItem.GetChild("btnGo").asButton;
                GButton btnGet = comItem.GetChild("btnGet").asButton;
                // 设置文本
                textTaskName.text = taskCfg.TaskDescription.Replace("%s", taskCfg.Num.ToString());
                isSeasonTaskCtlr.selectedIndex = 0;

                if (data != null)
                {
                    if (data.Geted > 0)
                    {
                        statusCtlr.selectedIndex = 3;
                    }
                    else
                    {
                        if (data.Value >= taskCfg.Num)
                        {
                            statusCtlr.selectedIndex = 2;
                        }
                        else
                        {
                            statusCtlr.selectedIndex = 0;
                        }
                    }
                    textFinishTimes.SetVar("nowCount", data.Value.ToString()).SetVar("allCount", taskCfg.Num.ToString()).FlushVars();
                }
                else
                {
                    statusCtlr.selectedIndex = 0;
                    textFinishTimes.SetVar("nowCount", "0").SetVar("allCount", taskCfg.Num.ToString()).FlushVars();
                }

                // 设置按钮点击事件
                btnGo.onClick.Set(() =>
                {
                    if (taskCfg.UIName == "" || string.IsNullOrEmpty(taskCfg.UIName))
                    {
                        Singleton<ToolManager>.Instance.ShowLineTip(taskCfg.Notice);
                    }
                    else
                    {
                        var str = taskCfg.UIName;
                        Singleton<InterfaceJumpManager>.Instance.JumpInterface(int.Parse(str));
                        Hide();
                    }


                });
                btnGet.onClick.Set(() =>
                {
                    Singleton<BattlePassModule>.Instance.SendGetActivityPassTaskRewardReq(taskCfg.ID);
                });
            }
        }
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        RefreshPage();
    }

    /// <summary>
    /// Rebuilds both task lists from config and current progress, then resizes the two lists so
    /// every row is redrawn.
    /// </summary>
    private void RefreshPage(object obj = null)
    {
        List<PassTaskMeta> allTask = ((PassTaskDao)Singleton<DaoManager>.Instance.GetDao(DBName.PassTaskDB)).QueryPassTask(Constant.EnumBattlePass.Activity);

        // Only tasks whose ActivityId matches the current activity pass config are kept.
        var activityConfigId = Singleton<BattlePassModel>.GetInstance().GetActivityNowPassConfig().ID;

        this.nowAllTask.Clear();
        this.nowAllTask.Add(1, new List<PassTaskMeta>());
        this.nowAllTask.Add(3, new List<PassTaskMeta>());
        this.finishedTaskNums.Clear();
        this.finishedTaskNums.Add(1, 0);
        this.finishedTaskNums.Add(3, 0);
        for (int i = 0; i < allTask.Count; i++)
        {
            PassTaskMeta taskCfg = allTask[i];
            if (taskCfg.ActivityId == activityConfigId)
            {
                var data = Singleton<BattlePassModel>.GetInstance().GetActivityTaskStatus(taskCfg.ID);
                if (data != null)
                {
                    // Claimed tasks are appended to the end in config order and counted, building
                    // the claimed block at the tail.
                    if (data.Geted == 1)
                    {
                        this.nowAllTask[taskCfg.TaskType].Add(taskCfg);
                        this.finishedTaskNums[taskCfg.TaskType] += 1;
                        continue;
                    }
                    else
                    {
                        // Completed but unclaimed tasks go to index 0, so they lead the list;
                        // among themselves they end up in reverse config order.
                        if (taskCfg.Num <= data.Value)
                        {
                            this.nowAllTask[taskCfg.TaskType].Insert(0, taskCfg);
                            continue;
                        }
                    }
                }

                // Position just before the claimed block: with 3 entries of which 2 are claimed,
                // idx = 3 + 1 - 2 = 2, so the task is inserted at index 1, after the one completed
                // task. Tasks with no status record also take this path.
                int idx = this.nowAllTask[taskCfg.TaskType].Count + 1 - this.finishedTaskNums[taskCfg.TaskType];
                this.nowAllTask[taskCfg.TaskType].Insert(idx - 1, taskCfg);
            }
        }

        // Setting numItems triggers the renderers for the new contents.
        _uiMid.dailyContentList.numItems = this.nowAllTask[1].Count;
        _uiMid.seasonContentList.numItems = this.nowAllTask[3].Count;
    }

    public override void OnAddUIListener()
    {
        // Registered here and removed in OnRemoveUIListener with the same delegate.
        AddListener(UIEventType.BattlePassRefresh, RefreshPage);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.BattlePassRefresh, RefreshPage);
    }
}
