/*
 * Drives a two-tab list of daily and weekly practice activities and a progress bar with milestone
 * rewards. On show, InitMetas keeps the activities whose function is open and loads the current
 * stage's schedule award rows, InitDefaultSelect may pick a tab, and UpdateView copies the chosen
 * tab's list, progress values, awards and thresholds into shared fields. OnActivityRenderer,
 * OnRewardItemRender and OnUpdateProcessReward read those shared fields, so they must be set by
 * UpdateView first. Refresh events rerun UpdateView, and UpdateData reloads the metas first when
 * its argument is true.
 */
using DG.Tweening;
using FairyGUI;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyActivitySubView : UISubViewBase
{
    /// <summary>
    /// Pool of milestone components, created on demand and reused across tabs; surplus ones are
    /// hidden rather than removed.
    /// </summary>
    private List<GObject> _listProcessRewardCom = new List<GObject>();
    List<PracticeDailyMeta> _practiceDailyMetas = new List<PracticeDailyMeta>();
    List<PracticeDailyMeta> _practiceWeeklyMetas = new List<PracticeDailyMeta>();
    /// <summary>
    /// Refers to the same list object as either the daily or the weekly list, as chosen by
    /// UpdateView; the activity renderer indexes into it.
    /// </summary>
    List<PracticeDailyMeta> _practiceMetas = new List<PracticeDailyMeta>();
    PracticeScheduleAwardMeta _dailyScheduleAwardMeta = new PracticeScheduleAwardMeta();
    PracticeScheduleAwardMeta _weeklyScheduleAwardMeta = new PracticeScheduleAwardMeta();

    List<ItemInfo> _processRewardArray = new List<ItemInfo>();
    private MidDailyActivitySubView _uiMid;
    private GComponent processRewardParent;
    private GImage processBar;
    private GTextField titleText;

    private int _maxProcess;
    private int _curProcess;
    private int _maxDailyValue;
    private int _maxWeeklyValue;
    /// <summary>
    /// Thresholds split from the '|'-separated Schedule string; entry i belongs to award i, and the
    /// last entry is the maximum.
    /// </summary>
    private string[] _dailyProcessStr;
    private string[] _weeklyProcessStr;
    private string[] _processStr;

    /// <summary>
    /// Overwritten for each activity row just before that row's reward count is set, so the reward
    /// renderer reads that row's entries.
    /// </summary>
    private string[] _rewardArry;

    /// <summary>
    /// Subtracted from each milestone's computed x position on the bar.
    /// </summary>
    const int offsetX = 37;
    /// <summary>
    /// Position of the first claimable row in the daily or weekly list, or -1, as found by
    /// InitDefaultSelect.
    /// </summary>
    private int _dailyDefault;
    private int _weekDefault;

    public override void OnInitUIMid()
    {
        _uiMid = new MidDailyActivitySubView(view);
    }
    public override void OnCreate(object obj = null)
    {
        _uiMid.list_Activity.itemRenderer = OnActivityRenderer;
        _uiMid.btnStore.onClick.Set(OnClickBtnStore);
        _uiMid.ctType.onChanged.Set(OnControllerChanged);

        // UpdateView writes the selected tab's title into this label.
        titleText = view.GetChild("n16").asTextField;

        processRewardParent = _uiMid.ProcessReward.GetChild("processRewardParent") as GComponent;
        processBar = processRewardParent.GetChild("processBar") as GImage;
    }
    public override void OnShow(int pageIdx, object obj = null)
    {
        // Metas must be loaded before the default tab is chosen, because the tab choice scans the
        // filtered lists and UpdateView needs the schedule values.
        InitMetas();
        InitDefaultSelect(true);
        UpdateView();
    }
    void InitMetas()
    {
        // Cleared first so a reload from UpdateData does not add duplicates.
        _practiceDailyMetas.Clear();
        _practiceWeeklyMetas.Clear();
        List<PracticeDailyMeta> allDailyMetas = Singleton<DailyActivitiesModule>.Instance.PracticeDailyMetas;
        List<PracticeDailyMeta> allWeeklyMetas = Singleton<DailyActivitiesModule>.Instance.PracticeWeeklyMetas;
        for (int i = 0; i < allDailyMetas.Count; i++)
        {
            PracticeDailyMeta meta = allDailyMetas[i];
            // A FunctionId of 0 means the activity has no function gate and is always kept.
            if (meta.FunctionId == 0 || Singleton<FunOpenManager>.Instance.CheckFunOpen(meta.FunctionId))
            {
                _practiceDailyMetas.Add(meta);
            }
        }
        for (int i = 0; i < allWeeklyMetas.Count; i++)
        {
            PracticeDailyMeta meta = allWeeklyMetas[i];
            if (meta.FunctionId == 0 || Singleton<FunOpenManager>.Instance.CheckFunOpen(meta.FunctionId))
            {
                _practiceWeeklyMetas.Add(meta);
            }
        }

        // One query object is reused: the stage stays the same and only the type changes, 1 for
        // the daily schedule and 2 for the weekly one.
        GameData gameData = new GameData();
        gameData["stageId"] = Singleton<SeasonModel>.Instance.GetCurPracticeId();
        gameData["type"] = 1;
        _dailyScheduleAwardMeta = Singleton<DaoManager>.Instance.Query(DBName.PracticeScheduleAwardDB, gameData) as PracticeScheduleAwardMeta;
        gameData["type"] = 2;
        _weeklyScheduleAwardMeta = Singleton<DaoManager>.Instance.Query(DBName.PracticeScheduleAwardDB, gameData) as PracticeScheduleAwardMeta;

        _dailyProcessStr = _dailyScheduleAwardMeta.Schedule.Split('|');
        // The maximum is the last threshold, e.g. a Schedule of "20|40|60|80|100" gives 100.
        _maxDailyValue = Convert.ToInt32(_dailyProcessStr[_dailyProcessStr.Length - 1]);

        _weeklyProcessStr = _weeklyScheduleAwardMeta.Schedule.Split('|');
        _maxWeeklyValue = Convert.ToInt32(_weeklyProcessStr[_weeklyProcessStr.Length - 1]);
    }
    /// <summary>
    /// Ranks each row as 0 when claimable (count reached Times and state not 1), 1 when still in
    /// progress, and 2 when state is 1; the rank always overrides the first value assigned from the
    /// state. Lower ranks sort first and ties fall back to Idx, e.g. A(Idx 3, claimable), B(Idx 1,
    /// state 1), C(Idx 2, in progress) sort as A, C, B.
    /// </summary>
    int SortPracticeDaily(PracticeDailyMeta x, PracticeDailyMeta y)
    {
        int xActivityCount = Singleton<DailyActivitiesModule>.Instance.GetActivityFinishCount(x.Idx);
        int xActivityState = Singleton<DailyActivitiesModule>.Instance.GetActivityState(x.Idx);

        int xState = xActivityState;
        if (xActivityState == 1)
        {
            xState = 2;
        }
        else if (xActivityCount >= x.Times)
        {
            xState = 0;
        }
        else
        {
            xState = 1;
        }
        int yActivityCount = Singleton<DailyActivitiesModule>.Instance.GetActivityFinishCount(y.Idx);
        int yActivityState = Singleton<DailyActivitiesModule>.Instance.GetActivityState(y.Idx);

        int yState = yActivityState;
        if (yActivityState == 1)
        {
            yState = 2;
        }
        else if (yActivityCount >= y.Times)
        {
            yState = 0;
        }
        else
        {
            yState = 1;
        }
        if (xState != yState)
        {
            return xState.CompareTo(yState);
        }
        return x.Idx.CompareTo(y.Idx);
    }

    /// <summary>
    /// Scans the filtered daily list in its current order, which may be the sorted order from an
    /// earlier UpdateView, and returns the first row whose count reached Times while its state is
    /// not 1, or -1.
    /// </summary>
    public int GetFirstCanGetDailyRewardIndex()
    {
        for (int i = 0; i < _practiceDailyMetas.Count; i++)
        {
            PracticeDailyMeta meta = _practiceDailyMetas[i];
            int idx = meta.Idx;

            int times = Singleton<DailyActivitiesModule>.Instance.GetActivityFinishCount(idx);
            int activityState = Singleton<DailyActivitiesModule>.Instance.GetActivityState(idx);

            if (activityState != 1 && times >= meta.Times)
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// Weekly counterpart of the daily scan, using the same claimable rule.
    /// </summary>
    public int GetFirstCanGetWeekRewardIndex()
    {
        for (int i = 0; i < _practiceWeeklyMetas.Count; i++)
        {
            PracticeDailyMeta meta = _practiceWeeklyMetas[i];
            int idx = meta.Idx;

            int times = Singleton<DailyActivitiesModule>.Instance.GetActivityFinishCount(idx);
            int activityState = Singleton<DailyActivitiesModule>.Instance.GetActivityState(idx);

            if (activityState != 1 && times >= meta.Times)
            {
                return i;
            }
        }
        return -1;
    }

    void OnControllerChanged()
    {
        // Called with fromOnShow false, so the tab just chosen by the user is kept and only the
        // stored default indexes are recomputed.
        InitDefaultSelect();
        UpdateView();
    }
    void UpdateView(object obj = null)
    {
        // Tab 0 is daily and tab 1 is weekly; any other index leaves the previous tab's values in
        // place.
        if (_uiMid.ctType.selectedIndex == 0)
        {
            // Sorted in place on every refresh so rows move as their states change; the shared
            // field then refers to this same list.
            _practiceDailyMetas.Sort(SortPracticeDaily);
            _practiceMetas = _practiceDailyMetas;
            _curProcess = Singleton<DailyActivitiesModule>.Instance.DailyProcessValue;
            _maxProcess = _maxDailyValue;
            _processRewardArray = _dailyScheduleAwardMeta.Award;
            _processStr = _dailyProcessStr;
            titleText.text = LanguageManager.Get("DailyTasksView_5");
        }
        else if (_uiMid.ctType.selectedIndex == 1)
        {
            _practiceWeeklyMetas.Sort(SortPracticeDaily);
            _practiceMetas = _practiceWeeklyMetas;
            _curProcess = Singleton<DailyActivitiesModule>.Instance.WeeklyProcessValue;
            _maxProcess = _maxWeeklyValue;
            _processRewardArray = _weeklyScheduleAwardMeta.Award;
            _processStr = _weeklyProcessStr;
            titleText.text = LanguageManager.Get("DailyTasksView_6");
        }

        // Fill fraction, e.g. 45 of 100 gives 0.45.
        processBar.fillAmount = _curProcess / (float)_maxProcess;

        // Setting numItems makes the list render each row through OnActivityRenderer, and the
        // scroll then returns to the first row.
        _uiMid.list_Activity.numItems = _practiceMetas.Count;
        if (_practiceMetas.Count > 0)
        {
            _uiMid.list_Activity.ScrollToView(0);
        }

        _uiMid.labProcess.text = LanguageManager.GetFormat("DailyTasksView_1", _curProcess, _maxProcess);
        OnUpdateProcessReward();
        UpdateRedState();
    }
    void UpdateRedState()
    {
        // Each tab button gets its red dot from the module's completion check for that tab, drawn
        // at a fixed offset of 20, -5.
        Singleton<RedManager>.Instance.SetBtnRedPointState((_uiMid.list_Type.GetChild("btnDaily") as GButton), Singleton<DailyActivitiesModule>.Instance.JudgeDailyRewardIsCompleted(), 20f, -5f);
        Singleton<RedManager>.Instance.SetBtnRedPointState((_uiMid.list_Type.GetChild("btnWeekly") as GButton), Singleton<DailyActivitiesModule>.Instance.JudgeWeeklyRewardIsCompleted(), 20f, -5f);
    }
    void OnActivityRenderer(int index, GObject item)
    {
        GComponent com = item.asCom;
        com.data = index;
        Controller ctState = com.GetController("ctState");
        GTextField labTitle = com.GetChild("labTitle") as GTextField;
        GTextField labDes = com.GetChild("labDes") as GTextField;
        GTextField labProcessTip = com.GetChild("labProcessTip") as GTextField;
        GTextField labProcess = com.GetChild("labProcess") as GTextField;
        GButton btnReceive = com.GetChild("btnReceive") as GButton;
        GButton btnGo = com.GetChild("btnGo") as GButton;
        GList list_Reward = com.GetChild("list_Reward") as GList;
        GLoader icon = com.GetChild("icon") as GLoader;
        var privilege = com.GetChild("labPrivilege") as GTextField;

        // The privilege label only appears on the daily tab, and only while the privilege value is
        // above zero.
        privilege.visible = Singleton<RechargeModule>.Instance.GetPrivilege("moredailyactivereward") > 0 && _uiMid.ctType.selectedIndex == 0;

        PracticeDailyMeta meta = _practiceMetas[index];
        int activityId = meta.Idx;
        icon.icon = Singleton<FunOpenModule>.Instance.GetIconImg(meta.Display);

        int activityCount = Singleton<DailyActivitiesModule>.Instance.GetActivityFinishCount(activityId);
        int activityState = Singleton<DailyActivitiesModule>.Instance.GetActivityState(activityId);

        // Same state rule as the sort: state 1 wins, then a reached count, otherwise in progress.
        if (activityState == 1)
        {
            ctState.selectedIndex = 2;//已完成
        }
        else if (activityCount >= meta.Times)
        {
            ctState.selectedIndex = 1;//领取奖励
        }
        else
        {
            ctState.selectedIndex = 0;
        }

        labProcess.text = activityCount.ToString() + "/" + meta.Times.ToString();
        labTitle.text = meta.EventName;
        labDes.text = meta.Explain;
        labProcessTip.text = LanguageManager.GetFormat("DailyActivity_8", meta.AwardSchedule);
        list_Reward.itemRenderer = OnRewardItemRender;

        // Award has the form "id:count;id:count"; an empty or null Award shows no reward items.
        if (!string.IsNullOrEmpty(meta.Award))
        {
            _rewardArry = meta.Award.Split(';');
            list_Reward.numItems = _rewardArry.Length;
        }
        else
        {
            list_Reward.numItems = 0;
        }

        // Set replaces any earlier handler, since rendered items are recycled, and the closure
        // captures this row's meta. For event type 112 it accepts a new roll task when none is
        // current, otherwise resumes the current one, and closes the activities panel. Other types
        // jump by LinkID; an empty LinkID returns before Hide, so the view stays open.
        btnGo.onClick.Set(() =>
        {
            if (meta.EventType == 112)
            {
                if (Singleton<TaskModule>.Instance.currentRollData == null)
                {
                    Singleton<TaskModule>.Instance.SendRollTaskNewAccept();
                }
                else
                {
                    Singleton<TaskModule>.Instance.StartHandleTask(Singleton<TaskModule>.Instance.currentRollData);
                }
                if (MonoSingleton<UIMgr>.Instance.PanelIsShow(UIDefine.DailyActivitiesView))
                {
                    MonoSingleton<UIMgr>.Instance.HidePanel(UIDefine.DailyActivitiesView);
                }
            }
            else
            {
                if (string.IsNullOrEmpty(meta.LinkID))
                {
                    return;
                }
                Singleton<InterfaceJumpManager>.Instance.JumpInterface(Convert.ToInt32(meta.LinkID));
            }
            Hide();
        });

        btnReceive.onClick.Set(() =>
        {
            // Without the privilege, while the privilege function is open, a confirm box appears:
            // one callback opens the privilege panel at that privilege's index, and the other
            // still sends the claim.
            if (Singleton<RechargeModule>.Instance.GetPrivilege("moredailyactivereward") <=0 && Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Privilege))
            {
                string privilegeDesc = Singleton<RechargeModule>.Instance.GetPrivilegeDesc("moredailyactivereward");
                int privilegeIndex = Singleton<RechargeModule>.Instance.GetPrivilegeIndex("moredailyactivereward");
                Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), string.Format(LanguageManager.Get("PrivilegeTips_5"),privilegeDesc),()=> 
                {
                    if (Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.Privilege))
                    {
                        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.PrivilegeView, 0, false, privilegeIndex);
                    }
                },()=> { Singleton<DailyActivitiesModule>.Instance.SendGetGuideReward(activityId); }, UIParamTipCheck.CtType.CANCEL_NO_CHECK, LanguageManager.Get("PrivilegeTips_7"), LanguageManager.Get("PrivilegeTips_6"));
                
            }
            else
            {
                // With the privilege, or while its function is closed, the claim is sent directly.
                Singleton<DailyActivitiesModule>.Instance.SendGetGuideReward(activityId);
            }
            
        });
    }

    void OnRewardItemRender(int index, GObject item)
    {
        GComponent com = item.asCom;
        com.data = index;
        // Each entry is "id:count", e.g. "1001:5" gives item 1001 with count 5.
        string[] itemArr = _rewardArry[index].Split(':');
        int itemId = Convert.ToInt32(itemArr[0]);
        int itemCount = Convert.ToInt32(itemArr[1]);
        (com.GetChild("itemCom") as CommonItemCom).SetData(itemId, itemCount);
        com.onClick.Set(() =>
        {
            Singleton<ToolManager>.Instance.ShowItemTip(itemId);
        });
    }

    GObject GetProcessRewardCom(int index)
    {
        // Callers ask for consecutive indexes from 0, so a new component is only created when
        // index equals the pool size, and it is appended at that position.
        if (index < _listProcessRewardCom.Count)
        {
            return _listProcessRewardCom[index];
        }
        else
        {
            var com = UIPackage.CreateObject("DailyActivities", "processCom");
            processRewardParent.AddChild(com);
            _listProcessRewardCom.Add(com);
            return com;
        }
    }
    void OnUpdateProcessReward()
    {
        // Covering the larger of the pool size and the award count lets a tab with fewer
        // milestones hide leftovers, e.g. 5 daily and then 3 weekly milestones hides components 3
        // and 4.
        int count = Math.Max(_listProcessRewardCom.Count, _processRewardArray.Count);
        for (int i = 0; i < count; i++)
        {
            GObject com = GetProcessRewardCom(i);
            if (i < _processRewardArray.Count)
            {
                com.visible = true;
                ItemInfo reward = _processRewardArray[i];
                // Each award needs a threshold at the same position in the split Schedule.
                int value = Convert.ToInt32(_processStr[i]);
                GComponent processCom = com.asCom;
                GButton btnItem = processCom.GetChild("btnItem") as GButton;
                GTextField labValue = processCom.GetChild("labValue") as GTextField;
                Controller ctState = processCom.GetController("ctState");
                (btnItem.GetChild("itemCom") as CommonItemCom).SetData(reward.itemId, reward.itemCount);
                // Tab index plus 1 is the type passed on, so daily is 1 and weekly is 2. State 2
                // means claimed, 1 means reached, 0 means not yet reached.
                if (Singleton<DailyActivitiesModule>.Instance.JudgeIsReviceReward((DailyType)(_uiMid.ctType.selectedIndex + 1), value))
                {
                    ctState.selectedIndex = 2;
                }
                else if (_curProcess >= value)
                {
                    ctState.selectedIndex = 1;
                }
                else
                {
                    ctState.selectedIndex = 0;
                }
                // A click sends a claim whenever progress has reached the threshold, identified by
                // type and threshold value; otherwise it shows the item tip.
                btnItem.onClick.Set(() =>
                {
                    if (_curProcess >= value)
                    {
                        Singleton<DailyActivitiesModule>.Instance.SendReceiveProcessReward(_uiMid.ctType.selectedIndex + 1, value);
                    }
                    else
                    {
                        Singleton<ToolManager>.Instance.ShowItemTip(reward.itemId);
                    }
                });

                labValue.text = value.ToString();
                // Places the milestone along the bar in proportion to its threshold, e.g.
                // threshold 40 of 100 on a 500-wide bar gives 200 - 37 = 163.
                float x = (float)value / _maxProcess * processBar.width - offsetX;
                float y = com.y;
                com.SetXY(x, y);
            }
            else
            {
                com.visible = false;
            }
        }
    }
    /// <summary>
    /// On show it picks daily when a daily row or the daily progress reward is claimable, weekly
    /// when a weekly row is claimable, and otherwise the last branch decides. Called with false, it
    /// changes no tab and only refreshes _dailyDefault and _weekDefault.
    /// </summary>
    void InitDefaultSelect(bool fromOnShow = false)
    {
        _dailyDefault = GetFirstCanGetDailyRewardIndex();
        if (_dailyDefault > -1 && fromOnShow)
        {
            _uiMid.ctType.selectedIndex = 0;
        }
        else if (fromOnShow && Singleton<DailyActivitiesModule>.Instance.IsDailyProcessCanGet())
        {
            _uiMid.ctType.selectedIndex = 0;
        }
        else
        {
            _weekDefault = GetFirstCanGetWeekRewardIndex();
            if (_weekDefault > -1 && fromOnShow)
            {
                _uiMid.ctType.selectedIndex = 1;
            }
            else if (fromOnShow)
            {
                if (Singleton<DailyActivitiesModule>.Instance.IsDailyProcessCanGet())
                {
                    _uiMid.ctType.selectedIndex = 1;
                }
                else
                {
                    _uiMid.ctType.selectedIndex = 0;
                }
            }
        }
    }

    public void OnClickBtnStore()
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.StoreView);
    }
    public override void OnHide()
    {
    }

    public override void OnAddUIListener()
    {
        // A guidance refresh may reload the metas, while an award refresh only redraws.
        AddListener(UIEventType.REFRESH_DAILYGUIDANCE, UpdateData);
        AddListener(UIEventType.REFRESH_DAILYAWARD, UpdateView);
    }
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.REFRESH_DAILYGUIDANCE, UpdateData);
        RemoveListener(UIEventType.REFRESH_DAILYAWARD, UpdateView);
    }

    /// <summary>
    /// The event argument is unboxed as bool, so it must carry one; true reloads the filtered metas
    /// and schedules before the redraw.
    /// </summary>
    void UpdateData(object obj)
    {
        if ((bool)obj)
        {
            InitMetas();
        }
        UpdateView();
    }
}
