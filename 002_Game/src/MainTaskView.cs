/*
 * Drives the main HUD side panel, which shows the player's task list or a team, monster siege,
 * guild war, challenger or championship pane, depending on the scene. OnInitUIMid resolves the
 * FairyGUI children first. OnCreate then wires the handlers and builds the three team sub-views.
 * On each show, OnShow refreshes the unlock banner, picks a pane through OnSceneChangeFinish and
 * updates the team count. The list renders from _showTasks: InitTaskList rebuilds it from
 * TaskModule, and UpdateTaskList patches it on single task events. Per-row countdowns live in
 * _timers keyed by task id, a separate _towerTimer drives the tower boss countdown, and OnHide
 * stops both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using FairyGUI;
using NetCmd;
using System.Threading.Tasks;

/// <summary>
/// The overrides below are lifecycle hooks of UIViewBase. Every UI field is assigned in
/// OnInitUIMid, so the other methods depend on it having run first.
/// </summary>
public class MainTaskView : UIViewBase
{
    /// <summary>
    /// Values are written straight into _uiMid.ctType.selectedIndex, so their order must match that
    /// controller's pages. cActivity is set to literals instead: 1, 2, 3 and 4 go with MonsterView,
    /// GuildWar, Challenger and Championships (one below the enum value), and 0 goes with TaskView.
    /// </summary>
    private enum EnumViewType
    {
        TaskView = 0,
        TeamView = 1,
        MonsterView = 2,
        GuildWar = 3,
        Challenger = 4,
        Championships = 5,
    }

    /// <summary>
    /// Page indices of _ctTaskType as chosen in OnSceneChangeFinish: Dungeon or Tower inside a
    /// dungeon, AoKeLa on that map, Task otherwise.
    /// </summary>
    private enum EnumTaskType
    {
        Task = 0,
        Dungeon = 1,
        Tower = 2,
        AoKeLa = 3,
    }

    /// <summary>
    /// Generated wrapper around the root view; gives named access to the tab buttons, the
    /// controllers and the per-pane child components.
    /// </summary>
    private MidMainTaskView _uiMid;
    private Controller _ctTaskType;
    private Controller _ctTaskTab;
    private Controller _ctFunOpen;
    private GList _listTask;
    private GButton _funOpenItem;
    private GButton _btnTask;
    private GComponent _objSubList;
    private GList _sublist;
    private GComponent _objDungeonInfo;
    private GTextField _txtDungeonName;
    private GRichTextField _txtDungeonDesc;

    /// <summary>
    /// Sub-views created in OnCreate, each bound to its own child component. The siege and guild
    /// war components come straight from _uiMid by cast.
    /// </summary>
    private MainTeamView _mainTeamView;
    private MonsterSiegeCom _monsterSiegeCom;
    private MainGuildWarCom _guildWarCom;

    private bool isDailyTask = false;

    private GComponent _objTowerInfo;
    private GTextField _txtTowerNotify;
    private GTextField _txtTowerBossTime;
    private GTextField _txtTowerDungeonName;
    private GTextField _txtTowerDungeonDesc;

    /// <summary>
    /// One-second ticker for the tower boss countdown. A non-null value means it is running, which
    /// UpdateTowerInfo checks before starting another; every stop path also sets it back to null.
    /// </summary>
    private Timer _towerTimer;

    /// <summary>
    /// Function link ids for the open sub menu, parsed from the clicked task's Help field.
    /// OnSubItemRender indexes into it, so it is filled before _sublist.numItems is set.
    /// </summary>
    private List<int> _subMenuData;
    /// <summary>
    /// Ids of tasks that turned finished in a REFRESH event and were moved to the top of the list;
    /// key and value are both the task id. Its Count is the insert position for tasks added later,
    /// placing them after that finished block.
    /// </summary>
    private Dictionary<int, int> _submitList = new Dictionary<int, int>();
    /// <summary>
    /// Backing list of _listTask: row i renders _showTasks[i]. Every change to this list is
    /// followed by resetting numItems so the rows re-render.
    /// </summary>
    private List<TaskData> _showTasks = new List<TaskData>();

    private GLabel _labTaskCount;
    private GButton _btnHelp;
    private GLabel _labFinished;
    /// <summary>
    /// Raised while rendering when the season preview has no data or has expired. InitTaskList
    /// reads it after numItems has rendered every row, then asks TaskModule to remove the preview
    /// and clears the flag.
    /// </summary>
    private bool _isRemoveSeasonPreview;
    
    private MainChallengerTeamView _mainChallengerTeamView;

    private MainChampionTeamView _mainChampionTeamView;

    /// <summary>
    /// Row countdowns keyed by task id. Dictionary.Add throws on a duplicate key, so each start
    /// path calls StopTimer for the id before adding.
    /// </summary>
    private Dictionary<int, Timer> _timers = new Dictionary<int, Timer>();
    private GTextField _txtExtraNum;
    /// <summary>
    /// Dungeon id seen by the previous OnSceneChangeFinish call. The task layout switches to
    /// Dungeon or Tower only when the current id differs from it.
    /// </summary>
    private int _lastDungeonId;
    
    /// <summary>
    /// Looks up the children of the task info component by name. The strings must match the
    /// FairyGUI layout, because the asList, asButton and similar casts are applied directly to each
    /// result.
    /// </summary>
    public override void OnInitUIMid()
    {
        _uiMid = new MidMainTaskView(view);
        _ctTaskType = _uiMid.objTaskInfo.GetController("ctTaskType");
        _ctTaskTab = _uiMid.objTaskInfo.GetController("ctTaskTab");
        _ctFunOpen = _uiMid.objTaskInfo.GetController("ctFunOpen");
        _listTask = _uiMid.objTaskInfo.GetChild("listTask").asList;
        _funOpenItem = _uiMid.objTaskInfo.GetChild("funOpenItem").asButton;
        _btnTask = _uiMid.objTaskInfo.GetChild("btnTask").asButton;
        _objSubList = _uiMid.objTaskInfo.GetChild("objSubList").asCom;
        _sublist = _objSubList.GetChild("sublist").asList;
        _labTaskCount = _uiMid.objTaskInfo.GetChild("labTaskCount").asLabel;
        _btnHelp = _labTaskCount.GetChild("btnHelp").asButton;
        _labFinished = _uiMid.objTaskInfo.GetChild("labFinished").asLabel;
        _txtExtraNum = _labTaskCount.GetChild("txtExtraNum").asTextField;

        _objDungeonInfo = _uiMid.objTaskInfo.GetChild("objDungeonInfo").asCom;
        _txtDungeonName = _objDungeonInfo.GetChild("txtName").asTextField;
        _txtDungeonDesc = _objDungeonInfo.GetChild("txtDesc").asRichTextField;

        // These casts throw InvalidCastException unless the package objects were created as
        // MonsterSiegeCom and MainGuildWarCom.
        _monsterSiegeCom = (MonsterSiegeCom)_uiMid.objMonster;
        _guildWarCom = (MainGuildWarCom)_uiMid.objSeasonDungeon;

        _objTowerInfo = _uiMid.objTaskInfo.GetChild("objTowerInfo").asCom;
        _txtTowerNotify = _objTowerInfo.GetChild("title").asTextField;
        _txtTowerBossTime = _objTowerInfo.GetChild("time").asTextField;
        _txtTowerDungeonName = _objTowerInfo.GetChild("txtName").asTextField;
        _txtTowerDungeonDesc = _objTowerInfo.GetChild("txtDesc").asTextField;
    }

    /// <summary>
    /// Handlers are attached with Set rather than Add, so calling this again replaces a handler
    /// instead of stacking a second one. The three team sub-views are created and awakened here,
    /// once per view instance.
    /// </summary>
    public override void OnCreate(object obj = null)
    {
        _listTask.itemRenderer = OnItemRender;
        _funOpenItem.onClick.Set(OnClickOpenFun);
        _btnTask.onClick.Set(TaskBtnOnClick);

        // ctType selects the visible pane. OnTypeChange shows or hides the team view and refreshes
        // the siege and guild war panes when they become selected.
        _uiMid.ctType.onChanged.Set(OnTypeChange);
        _uiMid.ctHide.onChanged.Set(OnSwitchChange);
        _ctTaskTab.onChanged.Set(OnTaskTypeChange);

        _uiMid.tabTask.onClick.Set(ShowTaskPanel);

        _mainTeamView = new MainTeamView();
        _mainTeamView.Awake(_uiMid.objTeamInfo, null, null);

        _mainChallengerTeamView = new MainChallengerTeamView();
        _mainChallengerTeamView.Awake(_uiMid.objChallengerTeam, null, null);

        _mainChampionTeamView = new MainChampionTeamView();
        _mainChampionTeamView.Awake(_uiMid.objChampionTeam, null, null);

        // Both dungeon description fields send the clicked link string to ToolManager.ClickLink,
        // as does the dungeon name through OnClickLink.
        _txtDungeonDesc.onClickLink.Set(OnClickDungeonInfo);
        _txtTowerDungeonDesc.onClickLink.Set(OnClickDungeonInfo);

        _sublist.itemRenderer = OnSubItemRender;
        _sublist.onClickItem.Set(OnClickSubItem);
        _txtDungeonName.onClickLink.Set(OnClickLink);
        _monsterSiegeCom.onClick.Set(OnClickMonsterSiege);
        _btnHelp.onClick.Set(OnClickHelp);
    }

    /// <summary>
    /// The help button sits inside the AoKeLa task counter label, so it opens the PurifyOkla help
    /// page.
    /// </summary>
    private void OnClickHelp(EventContext context)
    {
        Singleton<ToolManager>.Instance.ShowInterfaceHelpById("PurifyOkla");
    }

    /// <summary>
    /// Subscribes to task, unlock, dungeon, siege, guild, team, territory war and challenger
    /// events. It also watches the hero's own monster invasion counters and finished PurifyOkla
    /// count. OnRemoveUIListener undoes each of these registrations one for one.
    /// </summary>
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.NtfUpdateTaskOpt, UpdateTaskList);
        AddListener(UIEventType.OnFunOpenChange, OnFunChanged);
        AddListener(UIEventType.Fun_Open_Prize, OnFunChanged);
        AddListener(UIEventType.Dungeon_UpdateInfo, OnDungeonUpdateInfo);
        AddListener(UIEventType.MonsterInvadeNpcCount, OnMonsterInvadeNpcInfo);
        AddListener(UIEventType.GuildDupBossHp, OnGuildDupBossHp);
        AddListener(UIEventType.GuildMyGuildInfoInit, UpdateGuildDupInfo);
        AddListener(UIEventType.TeamDataChange, OnTeamDataChange);
        AddListener(UIEventType.OnTerriWarInfo, UpdateTerriWarInfo);
        AddListener(UIEventType.TerriWarEnd, OnTerriWarEnd);
        AddListener(UIEventType.OnInitTerriWarInfo, OnIinitTerriWarInfo);
        AddListener(UIEventType.ChallengerStage, OnChallengerStage);
        AddListener(UIEventType.OnTerriBuffInfo, UpdateTerriWarBuff);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(
            PropCode.Attr_MonInvNormalTimes,
            OnMonsterInvadeNpcInfo);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(
            PropCode.Attr_MonInvEliteTimes,
            OnMonsterInvadeNpcInfo);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(
            PropCode.Attr_MonInvBossTimes,
            OnMonsterInvadeNpcInfo);
        Singleton<PropertyObserverManager>.Instance.AddMineListener(
            PropCode.Attr_FinishPurifyOklaTaskNum,
            OnUpdateAoKeLaTask);
    }

    /// <summary>
    /// Mirrors OnAddUIListener exactly. An entry left out here would keep calling into this view
    /// while it is hidden.
    /// </summary>
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.NtfUpdateTaskOpt, UpdateTaskList);
        RemoveListener(UIEventType.OnFunOpenChange, OnFunChanged);
        RemoveListener(UIEventType.Dungeon_UpdateInfo, OnDungeonUpdateInfo);
        RemoveListener(UIEventType.MonsterInvadeNpcCount, OnMonsterInvadeNpcInfo);
        RemoveListener(UIEventType.Fun_Open_Prize, OnFunChanged);
        RemoveListener(UIEventType.GuildDupBossHp, OnGuildDupBossHp);
        RemoveListener(UIEventType.GuildMyGuildInfoInit, UpdateGuildDupInfo);
        RemoveListener(UIEventType.TeamDataChange, OnTeamDataChange);
        RemoveListener(UIEventType.OnTerriWarInfo, UpdateTerriWarInfo);
        RemoveListener(UIEventType.TerriWarEnd, OnTerriWarEnd);
        RemoveListener(UIEventType.OnInitTerriWarInfo, OnIinitTerriWarInfo);
        RemoveListener(UIEventType.ChallengerStage, OnChallengerStage);
        RemoveListener(UIEventType.OnTerriBuffInfo, UpdateTerriWarBuff);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(
            PropCode.Attr_MonInvNormalTimes,
            OnMonsterInvadeNpcInfo);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(
            PropCode.Attr_MonInvEliteTimes,
            OnMonsterInvadeNpcInfo);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(
            PropCode.Attr_MonInvBossTimes,
            OnMonsterInvadeNpcInfo);
        Singleton<PropertyObserverManager>.Instance.RemoveMineListener(
            PropCode.Attr_FinishPurifyOklaTaskNum,
            OnUpdateAoKeLaTask);
    }

    /// <summary>
    /// Hides the count badge on the task tab and writes "members/max" on the team tab. For example,
    /// 3 members in a team of up to 5 shows 3/5; with no team the text is empty.
    /// </summary>
    private void OnTeamDataChange(object obj)
    {
        _uiMid.tabTask.GetChild("teamNum").visible = false;
        var txt = _uiMid.tabTeam.GetChild("teamNum").asTextField;
        if (Singleton<TeamModel>.Instance.GetTeamInfo() != null)
        {
            txt.text = Singleton<TeamModel>.Instance.GetTeamMebs().Count + "/" +
                       Singleton<TeamModel>.Instance.GetMaxTeamMember();
        }
        else
        {
            txt.text = "";
        }
    }

    /// <summary>
    /// OnFunChanged runs before OnSceneChangeFinish on purpose: the latter resets _ctFunOpen to 0
    /// on the AoKeLa map, hiding the banner the former may have shown.
    /// </summary>
    public override void OnShow(int pageIdx, object obj = null)
    {
        OnFunChanged(null);
        OnSceneChangeFinish();
        OnTeamDataChange(null);
    }

    /// <summary>
    /// Stops every row countdown and the tower ticker so that no timer callback writes labels while
    /// hidden, then lets the guild war and team sub-views hide.
    /// </summary>
    public override void OnHide()
    {
        ClearTimer();
        if (_towerTimer != null)
        {
            _towerTimer.Stop();
            _towerTimer = null;
            _txtTowerBossTime.text = "";
            _txtTowerNotify.text = "";
        }
        _guildWarCom.OnHide();
        _mainChallengerTeamView.Hide();
        _mainChampionTeamView.Hide();
    }

    /// <summary>
    /// Stops every row countdown and empties _timers. With no timers stored it does nothing.
    /// </summary>
    private void ClearTimer()
    {
        if (_timers.Count > 0)
        {
            foreach (var timer in _timers.Values)
            {
                timer.Stop();
            }
            _timers.Clear();
        }
    }

    /// <summary>
    /// Lets other views set the ctHide controller directly. ShowTaskPanel resets it to 0.
    /// </summary>
    public void SetCtHide(int index)
    {
        _uiMid.ctHide.selectedIndex = index;
    }

    private void OnClickOpenFun(EventContext context)
    {
        UIMgr.Instance.ShowPanel(UIDefine.FunOpenView);
    }
    
    /// <summary>
    /// Fills one row from _showTasks[index]. When GetTaskMeta(1) returns null, the row is filled by
    /// its SourceType and returns early. Otherwise the method builds a typed title, may start an
    /// expiry countdown, picks one reward to show and sets the finished state. Controllers and
    /// visibility are reassigned on every render because the row object can be filled again for
    /// another task.
    /// </summary>
    private void OnItemRender(int index, GObject item)
    {
        var data = _showTasks[index];
        if(data == null)
        {
            return;
        }

        var com = item.asCom;
        var btn = com.GetChild("btnTask").asButton;
        var txtTitle = btn.GetChild("txtTitle").asTextField;
        var txtDes = btn.GetChild("txtDes").asTextField;
        var txtGet = btn.GetChild("txtGet").asTextField;
        var finish = btn.GetController("ctFinsh");
        var showDes = btn.GetController("cShow");
        var showType = com.GetController("cType");
        var awardGroup = com.GetChild("Award").asGroup;
        var ctShowTime = btn.GetController("ctShowTime");
        var labTime = btn.GetChild("labTime").asLabel;
        
        // The row index is stored on the button so OnClickTaskItem can look the task up in
        // _showTasks again.
        btn.data = index;
        btn.onClick.Set(OnClickTaskItem);

        var taskMeta = data.GetTaskMeta(1);
        showDes.selectedIndex = 1;
        
        // Default title colour comes from the task type; AoKeLa tasks replace it with a quality
        // colour further down.
        var txtColor = Singleton<TaskModule>.Instance.TypeColor[(TaskTypes)data.TaskType];
        finish.selectedIndex = 0;
        string content;

        if (taskMeta == null)
        {
            if (data.SourceType == TaskSourceType.Roll)
            {
                awardGroup.visible = false;
                var loopMissionDao = Singleton<DaoManager>.Instance.GetDao(DBName.LoopMissionDB) as LoopMissionDao;
                var taskTitle = loopMissionDao.GetTaskTitle(data.rollId, data.levelId, data.rollTaskId);
                content = LanguageManager.Get("TaskType_" + 10) + taskTitle;
                txtTitle.text = Singleton<ToolManager>.Instance.GetColorStr(content, txtColor);
                var taskStep = data.GetTaskStep();
                // Progress suffix is "(done / total)" with the done count in green BBCode. For
                // example, 2 of 5 steps gives ([color=#7be527]2[/color] / 5).
                var numStr = String.Format("([color=#7be527]{0}[/color] / {1})", data.GetTaskStepNum(taskStep), data.GetTaskStepTotalNum(taskStep));
                txtDes.text = loopMissionDao.GetTaskDesc(data.rollId, data.levelId, data.rollTaskId) + numStr;
            }
            else if(data.SourceType == TaskSourceType.DailyRoll)
            {
                awardGroup.visible = false;
                var dailyDao = Singleton<DaoManager>.Instance.GetDao(DBName.PracticeDailyDB) as PracticeDailyDao;
                var curStage = Singleton<SeasonModel>.Instance.GetCurStage();
                // Title and explanation come from the practice daily row for the current season
                // stage and type 112. Without such a row the render returns at once, leaving the
                // row unfilled and skipping CheckTimeShow.
                var mission = dailyDao.QueryBySeaonStageAndType(curStage, 112);
                if (mission == null) return;
                var dayMissionTitle = mission.EventName;
                var rollId = data.rollId;
                // The counter is rollId against a fixed total of 10; rollId 4 shows 4 / 10.
                var numStr = String.Format("([color=#7be527]{0}[/color] / {1})", rollId, 10);
                content = LanguageManager.Get("TaskType_" + 10) + dayMissionTitle + " " + numStr;
                txtTitle.text = Singleton<ToolManager>.Instance.GetColorStr(content, txtColor);
                txtDes.text = mission.Explain;
            }
            else if(data.SourceType == TaskSourceType.Bounty)
            {
                awardGroup.visible = false;
                var dailyDao = Singleton<DaoManager>.Instance.GetDao(DBName.PracticeDailyDB) as PracticeDailyDao;
                var curStage = Singleton<SeasonModel>.Instance.GetCurStage();
                // Bounty rows use the type 9 practice row for text, and BountyTaskModule's current
                // and maximum completion counts for the counter.
                var mission = dailyDao.QueryBySeaonStageAndType(curStage, 9);
                if (mission == null) return;
                var dayMissionTitle = mission.EventName;
                var curCompleteNum = Singleton<BountyTaskModule>.Instance.CurCompleteNum;
                var numStr = String.Format("([color=#7be527]{0}[/color] / {1})", curCompleteNum, Singleton<BountyTaskModule>.Instance.MaxCompleteNum);
                content = LanguageManager.Get("TaskType_" + 8) + dayMissionTitle + " " + numStr;
                txtTitle.text = Singleton<ToolManager>.Instance.GetColorStr(content, txtColor);
                txtDes.text = mission.Explain;
            }
            else if(data.SourceType == TaskSourceType.PreviewSeaosn)
            {
                awardGroup.visible = false;
                RenderPreviewSeaosn(data, com, ctShowTime, labTime, txtTitle, txtDes);
            }

            // Every null-meta row still adjusts its countdown strip before returning, which skips
            // the reward and finish handling below.
            CheckTimeShow(data, com, ctShowTime, labTime);
            return;
        }

        var taskType = (TaskTypes) taskMeta.Type;
        var isAccept = data.GetTaskIsAccept();
        if(isAccept)
        {
            // An accepted task needs no expiry countdown, so any timer for its id is stopped.
            // Everyday tasks show a shared daily title in place of their own name.
            StopTimer(data.TaskID);
            if(taskType == TaskTypes.Everyday)
            {
                content = LanguageManager.Get("TaskType_" + taskMeta.Type) + LanguageManager.Get("MainTaskView_title");
            }
            else
            {
                content = LanguageManager.Get("TaskType_" + taskMeta.Type) + taskMeta.TaskName;
            }
        }
        else
        {
            content = LanguageManager.Get("TaskType_" + taskMeta.Type) + taskMeta.TaskName;
            // Unaccepted tasks that have both a start time and a duration expire at start +
            // duration. For example, start 1000, duration 600 and server time 1300 leave 300
            // seconds. The timer relabels each second and sends an abandon when it ends; if the
            // time has already passed, the abandon is sent at once.
            if (data.GetStartTime() > 0 && data.GetDuring() > 0)
            {
                StopTimer(data.TaskID);
                var leftTime =
                    data.GetStartTime() + data.GetDuring() - Singleton<TimeManager>.Instance.ServerTimeSecInt;
                if (leftTime > 0)
                {
                    var timer = Singleton<TimeManager>.Instance.StartTimer(leftTime, 1f,
                        (offest, isEnd) =>
                        {
                            if (isEnd)
                            {
                                StopTimer(data.TaskID);
                                Singleton<TaskModule>.Instance.SendAbandonTask(data.TaskID);
                            }
                            else
                            {
                                using (GameFramework.zstring.Block())
                                {
                                    labTime.title = LanguageManager.GetZFormat("Season_65",
                                        Singleton<TimeManager>.Instance.GetCountdownTime((int)offest));
                                }
                            }
                        });
                    
                    // StopTimer above removed any earlier entry for this id, which Add requires
                    // because it rejects duplicate keys.
                    _timers.Add(data.TaskID, timer);
                }
                else
                {
                    Singleton<TaskModule>.Instance.SendAbandonTask(data.TaskID);
                }
            }
            else if (taskType == TaskTypes.SeasonEvent)
            {
                GameData seasonTaskData = new GameData();
                seasonTaskData["taskId"] = data.TaskID;
                seasonTaskData["season"] = Singleton<SeasonModel>.Instance.GetCurSeason();
                 
                // Season event tasks expire relative to the season start. EndTime holds
                // "day,time", and the deadline is begin + (day − 1) × 86400 + seconds of time −
                // 18000. For example, day 3 adds 2 × 86400 = 172800 seconds before the time of day
                // is added.
                SeasonTaskMeta seasonTaskMeta = Singleton<DaoManager>.Instance.Query(DBName.SeasonTaskDB, seasonTaskData, true) as SeasonTaskMeta;
                seasonTaskData["taskStep"] = 1; 
                var endTime = (int)Singleton<SeasonModel>.Instance.GetSeaonBeginTime();
                // days[1] throws IndexOutOfRangeException when EndTime has no comma, and int.Parse
                // throws FormatException when the day part is not a number.
                String[] days = seasonTaskMeta.EndTime.Split(',');
                endTime = endTime + ((int.Parse(days[0]) - 1) * 86400) + Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(days[1]) - 18000;  
                StopTimer(data.TaskID);
                if(endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt > 0)
                {
                    var timer = Singleton<TimeManager>.Instance.StartTimer(endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt, 1f,
                        (offest, isEnd) =>
                        {
                            if(isEnd)
                            {
                                StopTimer(data.TaskID);
                                Singleton<TaskModule>.Instance.SendAbandonTask(data.TaskID);
                            }
                            else
                            {
                                using (GameFramework.zstring.Block())
                                {
                                    labTime.title = LanguageManager.GetZFormat("Season_64",
                                        Singleton<TimeManager>.Instance.GetCountdownTime2((int)offest));
                                }
                            }
                        });
                    
                    _timers.Add(data.TaskID, timer);
                }
                else
                {
                    Singleton<TaskModule>.Instance.SendAbandonTask(data.TaskID);
                }
            }
        }

        // AoKeLa tasks take their title colour from the quality in PurifyOklaTaskDB instead of the
        // type colour.
        if (taskType == TaskTypes.AoKeLa)
        {
            var aoKeLaTaskMeta = Singleton<DaoManager>.Instance.Query(DBName.PurifyOklaTaskDB, data.TaskID) as PurifyOklaTaskMeta;
            txtColor = Singleton<AoKeLaModel>.Instance.GetTaskColorByQuality(aoKeLaTaskMeta.TaskQuality);
        }

        txtTitle.text = Singleton<ToolManager>.Instance.GetColorStr(content, txtColor);
        txtDes.text = data.GetDescription(true);
        var tarContent = taskMeta.Target;
        // Only an unaccepted task with a Target text selects cShow index 0 and fills txtGet; every
        // other task selects index 1.
        if (!isAccept && !String.IsNullOrEmpty(tarContent))
        {
            showDes.selectedIndex = 0;
            txtGet.text = tarContent;
        }
        else
        {
            showDes.selectedIndex = 1;
        }

        var itemId = 0;
        var itemNum = 0;
        // ShowReward is a comma list of "job:itemId:count" entries, and the first entry whose job
        // is the hero's job or 0 wins. For a job-1 hero, "2:1001:5,0:1002:1" skips the first entry
        // and shows item 1002 x1. Empty entries are skipped, and a malformed entry makes int.Parse
        // throw.
        if (!String.IsNullOrEmpty(taskMeta.ShowReward))
        {
            var reward = taskMeta.ShowReward.Split(',');
            var heroJob = (int) Singleton<HeroModel>.Instance.GetJob();
            for (var i = 0; i < reward.Length; i++)
            {
                if (!String.IsNullOrEmpty(reward[i]))
                {
                    var rewardParts = reward[i].Split(":");
                    var job = int.Parse(rewardParts[0]);
                    if (job == heroJob || job == 0)
                    {
                        itemId = int.Parse(rewardParts[1]);
                        itemNum = int.Parse(rewardParts[2]);
                        break;
                    }
                }
            }
        }

        var itemCom = com.GetChild("btnItem").asCom as CommonItemCom;
        // The click-to-show-tip handler is attached on every render of the row.
        itemCom.AddClickShowTip();

        var firstTargetType = data.GetSubTaskType(0);

        // The award group is visible only for unaccepted tasks that found a matching reward item;
        // every other path hides it.
        if (isAccept)
        {
            awardGroup.visible = false;
        }
        else if (itemId != 0)
        {
            awardGroup.visible = true;
            itemCom.SetData(itemId, itemNum);
            showType.selectedIndex = 0;
        }
        else if (firstTargetType.Equals("CollectItem") || firstTargetType.Equals("giveitem"))
        {
            awardGroup.visible = false;
        }
        else
        {
            awardGroup.visible = false;
        }

        // finish was reset to 0 near the top, so a re-filled row shows the finished state only
        // when this task is over.
        if (data.IsTaskOver())
        {
            finish.selectedIndex = 1;
        }

        CheckTimeShow(data, com, ctShowTime, labTime);
    }
    
    /// <summary>
    /// Shows or hides the countdown strip and keeps the row height in step: switching on adds 68,
    /// switching off subtracts 68. Each change happens only when the controller is in the opposite
    /// state, so rendering the same row twice never changes the height twice.
    /// </summary>
    private void CheckTimeShow(TaskData data, GComponent com, Controller ctShowTime, GLabel labTime)
    {
        if (!data.IsShowTime())
        {
            if(ctShowTime.selectedIndex == 1)
            {
                ctShowTime.selectedIndex = 0;
                com.height -= 68;
                labTime.visible = false;
            }
        }
        else
        {
            if (ctShowTime.selectedIndex == 0)
            {
                ctShowTime.selectedIndex = 1;
                com.height += 68;
                labTime.visible = true;
            }
        }
    }

    /// <summary>
    /// Fills the season preview row from LimitEventModel. The title comes from the TaskDB row at
    /// step 1 of the preview task id, the description from the preview text, and the countdown runs
    /// to preEndTime. A missing or expired preview only sets _isRemoveSeasonPreview, and
    /// InitTaskList removes the preview after the list has rendered.
    /// </summary>
    private void RenderPreviewSeaosn(TaskData data, GComponent com,
        Controller ctShowTime, GLabel labTime, GTextField txtTitle, GTextField txtDes)
    {
        StopTimer(data.TaskID);
        if (Singleton<LimitEventModel>.Instance.SeasonTaskPreview == null)
        {
            _isRemoveSeasonPreview = true;
            return;
        }

        GameData seasonTaskData = new GameData
        {
            {"taskId", Singleton<LimitEventModel>.Instance.SeasonTaskPreview.meta.TaskId},
            {"taskStep", 1}
        };
        TaskMeta taskMeta = Singleton<DaoManager>.Instance.Query(DBName.TaskDB, seasonTaskData) as TaskMeta;
        
        var txtColor = Singleton<TaskModule>.Instance.TypeColor[(TaskTypes)data.TaskType];
        var content = LanguageManager.Get("TaskType_12") + taskMeta.TaskName;
        txtTitle.text = Singleton<ToolManager>.Instance.GetColorStr(content, txtColor);
        txtDes.text = Singleton<LimitEventModel>.Instance.SeasonTaskPreview.meta.PreviewText;

        var endTime = Singleton<LimitEventModel>.Instance.SeasonTaskPreview.preEndTime;
        var leftTime = endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt;
        if(leftTime > 0)
        {
            var timer = Singleton<TimeManager>.Instance.StartTimer(leftTime, 1f,
                (offest, isEnd) =>
                {
                    // At zero, the preview timer removes the preview task locally through
                    // TaskModule instead of sending an abandon.
                    if(isEnd)
                    {
                        StopTimer(data.TaskID);
                        Singleton<TaskModule>.Instance.RemovePreviewSeasonTask();
                    }
                    else
                    {
                        using (GameFramework.zstring.Block())
                        {
                            labTime.title = LanguageManager.GetZFormat("Season_63",
                                Singleton<TimeManager>.Instance.GetCountdownTime2((int)offest));
                        }

                    }
                });
            _timers.Add(data.TaskID, timer);
        }
        else
        {
            _isRemoveSeasonPreview = true;
        }
    }
    
    /// <summary>
    /// Finds the task from the index stored on the clicked button and deselects every other row. It
    /// then either toggles the sub menu or acts on the task according to its SourceType.
    /// </summary>
    private void OnClickTaskItem(EventContext context)
    {
        var index = (int) ((context.sender as GButton).data);
        var data = _showTasks[index];
        if(data == null)
        {
            return;
        }
        // While TaskModule's testTaskId flag is on, each click shows the task id in a line tip.
        if (Singleton<TaskModule>.Instance.testTaskId)
        {
            Singleton<ToolManager>.Instance.ShowLineTip("当前任务id是：" +  data.TaskID.ToString());
        }
        for (var i = 0; i < _listTask.numItems; i++)
        {
            var item = _listTask.GetChildAt(i).asCom;
            if (item != null && i != index)
            {
                item.GetChild("btnTask").asButton.selected = false;
            }
        }
        // A task that offers a sub menu and cannot be submitted yet toggles the menu instead of
        // acting. Opening the menu parses the step-0 Help field, a ';' list such as "12;34", into
        // _subMenuData before numItems is set. An empty or non-numeric part makes int.Parse throw.
        if (data.IsShowSubMenu() && !data.IsTaskCanSubmit())
        {
            var showSubList = !_objSubList.visible;
            _objSubList.visible = showSubList;
            if (showSubList)
            {
                var tMeta = data.GetTaskMeta(0);
                _subMenuData = tMeta.Help.Split(';').Select(s => int.Parse(s)).ToList();
                _sublist.numItems = _subMenuData.Count;
            }
        }
        else
        {
            // At rollId 10 with the current roll finished, only a tip is shown; otherwise the
            // round task view opens. When auto roll is on, handling also starts in either case.
            if(data.SourceType == TaskSourceType.Roll)
            {
                if(Singleton<TaskModule>.Instance.currentRollData.rollId == 10 
                   && Singleton<TaskModule>.Instance.currentRollData.IsTaskOver())
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("RollTaskTip_6"));
                }
                else
                {
                    UIMgr.Instance.Broadcast(UIEventType.OnOpenRoundTaskView, data);
                }

                if (Singleton<TaskModule>.Instance.isAutoRollTask)
                {
                    Singleton<TaskModule>.Instance.StartHandleTask(data);
                }
            }
            else if(data.SourceType == TaskSourceType.DailyRoll)
            {
                // With no active roll, path finding starts toward a fixed position; otherwise the
                // current roll task is handled.
                if (Singleton<TaskModule>.Instance.currentRollData == null)
                {
                    Singleton<AIFindPathModel>.Instance.StartFindPath("1", new Vector3(122,14.7f,187), null);
                }
                else
                {
                    Singleton<TaskModule>.Instance.StartHandleTask(Singleton<TaskModule>.Instance.currentRollData);
                }
            }
            else if(data.SourceType == TaskSourceType.Bounty)
            {
                UIMgr.Instance.ShowPanel(UIDefine.BountyTaskView);
            }
            else if(data.SourceType == TaskSourceType.PreviewSeaosn)
            {
                UIMgr.Instance.ShowPanel(UIDefine.SeasonView);
            }
            else
            {
                // Step-0 tasks of type "extraaction" trigger the main view's gather button when it
                // is visible, by calling its click handler. If the main view or its component is
                // absent, the click does nothing.
                if (data.GetTaskMeta(0).TaskType == "extraaction")
                {
                    var view = UIMgr.Instance.GetPanel(UIDefine.MainView.name) as MainView;
                    if (view == null || view.view == null)
                    {
                        return;
                    }

                    if (view.BtnTaskGather.visible)
                    {
                        view.BtnTaskGather.onClick.Call();
                    }
                    else
                    {
                        Singleton<TaskModule>.Instance.StartHandleTask(data);
                    }
                }
                else
                {
                    Singleton<TaskModule>.Instance.StartHandleTask(data);
                }
            }
        }
    }
    
    /// <summary>
    /// The selected ShowType is one above the tab index. TaskModule's current type is updated
    /// before the list is rebuilt, and that tab's red dot is cleared if it was on.
    /// </summary>
    private void OnTaskTypeChange(EventContext context)
    {
        var type = (ShowType) (_ctTaskTab.selectedIndex + 1);
        Singleton<TaskModule>.Instance.CurrShowType = type;
        InitTaskList();
        if ( Singleton<TaskModule>.Instance.RedShowType[type] )
        {
            Singleton<TaskModule>.Instance.SetRedMain(type, false);
        }
    }
    
    private void OnClickDungeonInfo(EventContext context)
    {
        Singleton<ToolManager>.Instance.ClickLink((string)context.data);
    }

    /// <summary>
    /// Full rebuild. ClearTimer runs after reloading and before numItems re-renders the rows, so
    /// countdowns of tasks that are no longer listed stop and the render can start fresh ones. A
    /// pending preview removal is applied only after all rows have rendered; then the empty label
    /// is updated, the list scrolls to the top and the sub menu closes.
    /// </summary>
    private void InitTaskList()
    {
        _submitList.Clear();
        UpdataData();
        ClearTimer();
        Logger.LogDebug("_showTasks.Count:" + _showTasks.Count);
        _listTask.numItems = _showTasks.Count;
        if (_isRemoveSeasonPreview)
        {
            _isRemoveSeasonPreview = false;
            Singleton<TaskModule>.Instance.RemovePreviewSeasonTask();
        }

        _labFinished.visible = _showTasks.Count == 0;
        if (_showTasks.Count > 0)
        {
            _listTask.ScrollToView(0);
        }

        _objSubList.visible = false;
    }

    /// <summary>
    /// Tab 0 lists main tasks, or AoKeLa tasks while on that map; tab 1 lists branch tasks; any
    /// other tab lists activity tasks. The copy is then sorted ascending by GetSort.
    /// </summary>
    private void UpdataData()
    {
        _showTasks.Clear();
        List<TaskData> data;
        if (_ctTaskTab.selectedIndex == 0)
        {
            if (Singleton<MapModel>.Instance.IsAoKeLaMap())
            {
                data = Singleton<TaskModule>.Instance.GetTasksByShowType(ShowType.AoKeLa);
            }
            else
            {
                data = Singleton<TaskModule>.Instance.GetTasksByShowType(ShowType.Main);
            }
        }
        else if (_ctTaskTab.selectedIndex == 1)
        {
            data = Singleton<TaskModule>.Instance.GetTasksByShowType(ShowType.Branch);
        }
        else
        {
            data = Singleton<TaskModule>.Instance.GetTasksByShowType(ShowType.Activity);
        }
        _showTasks.AddRange(data);
        // List.Sort is not stable, so tasks with equal GetSort values may swap order between
        // rebuilds.
        _showTasks.Sort((a, b) =>
        {
            if (a.GetSort() < b.GetSort())
            {
                return -1;
            }
            else if (a.GetSort() == b.GetSort())
            {
                return 0;
            }

            return 1;
        });
    }

    /// <summary>
    /// Only the team view is shown or hidden explicitly. The siege and guild war panes are just
    /// refreshed when their page becomes selected.
    /// </summary>
    private void OnTypeChange(EventContext context)
    {
        if (_uiMid.ctType.selectedIndex != (int) EnumViewType.TeamView)
        {
            _mainTeamView.Hide();
        }
        else if (_uiMid.ctType.selectedIndex == (int) EnumViewType.TeamView)
        {
            _mainTeamView.Show();
        }

        if (_uiMid.ctType.selectedIndex == (int) EnumViewType.MonsterView)
        {
            _monsterSiegeCom.UpdateUI();
        }

        if (_uiMid.ctType.selectedIndex == (int) EnumViewType.GuildWar)
        {
            _guildWarCom.UpdateUI();
        }
    }

    private void OnSwitchChange(EventContext context)
    {
        
    }

    /// <summary>
    /// Clicking the task tab keeps an active activity pane: during a monster siege, or in a guild
    /// dungeon or territory area, it selects that pane instead. The task list is rebuilt only
    /// otherwise, and ctHide is reset to 0 in every case.
    /// </summary>
    private void ShowTaskPanel(EventContext context)
    {
        if (Singleton<MonsterSiegeModel>.Instance.InMonsterSiege())
        {
            _uiMid.cActivity.selectedIndex = 1;
            _uiMid.ctType.selectedIndex = (int) EnumViewType.MonsterView;
        }
        else if (Singleton<GuildDungeonModel>.Instance.IsInGuildDungeon() || Singleton<TerritoryModel>.Instance.IsInTerriToryKaiHuang())
        {
            _uiMid.cActivity.selectedIndex = 2;
            _uiMid.ctType.selectedIndex = (int) EnumViewType.GuildWar;
        }
        else
        {
            _uiMid.cActivity.selectedIndex = (int) EnumViewType.TaskView;
            _uiMid.ctType.selectedIndex = (int) EnumViewType.TaskView;
            InitTaskList();
        }

        _uiMid.ctHide.selectedIndex = 0;
    }

    /// <summary>
    /// Picks the pane for the current scene in priority order: monster siege, guild dungeon or
    /// territory area, territory war, challenger battle, championship battle, else tasks. The war,
    /// challenger and championship branches return early and skip the dungeon and AoKeLa handling
    /// below. The siege and guild dungeon branches fall through to it.
    /// </summary>
    public void OnSceneChangeFinish(object obj = null)
    {
        _mainChallengerTeamView.Hide();
        _mainChampionTeamView.Hide();
        Singleton<GuildModel>.Instance.ClearTempState();
        if (Singleton<MonsterSiegeModel>.Instance.InMonsterSiege())
        {
            _uiMid.cActivity.selectedIndex = 1;
            _uiMid.ctType.selectedIndex = (int)EnumViewType.MonsterView;
        }
        else if (Singleton<GuildDungeonModel>.Instance.IsInGuildDungeon() || Singleton<TerritoryModel>.Instance.IsInTerriToryKaiHuang())
        {
            _uiMid.cActivity.selectedIndex = 2;
            _uiMid.ctType.selectedIndex = (int)EnumViewType.GuildWar;
        }
        else if (Singleton<TerritoryModel>.Instance.IsInTerriWar())
        {
            _uiMid.cActivity.selectedIndex = 2;
            _uiMid.ctType.selectedIndex = (int) EnumViewType.GuildWar;
            UpdateTerriWarInfo();
            return;
        }
        else if (Singleton<ChallengerModel>.Instance.IsBattle())
        {
            _uiMid.cActivity.selectedIndex = 3;
            _uiMid.ctType.selectedIndex = (int) EnumViewType.Challenger;
            _mainChallengerTeamView.Show();
            return;
        }
        else if (Singleton<ChampionshipsModel>.Instance.IsBattle())
        {
            _uiMid.cActivity.selectedIndex = 4;
            _uiMid.ctType.selectedIndex = (int) EnumViewType.Championships;
            _mainChampionTeamView.Show();
            return;
        }
        else
        {
            _uiMid.cActivity.selectedIndex = (int) EnumViewType.TaskView;
            _uiMid.ctType.selectedIndex = (int) EnumViewType.TaskView;

            InitTaskList();
        }

        // Inside a dungeon the layout changes only when entering a different dungeon, with type 30
        // using the Tower page. On the AoKeLa map the unlock banner is hidden and the counter and
        // extra count are refreshed. Everywhere else the plain task page and Main show type are
        // used.
        int currDupId = Singleton<DungeonModel>.Instance.curDungeonId;
        if (currDupId > 0)
        {
            if (currDupId != _lastDungeonId)
            {
                if (Singleton<DungeonModel>.Instance.GetDungeonType() == 30)
                {
                    _ctTaskType.selectedIndex = (int)EnumTaskType.Tower;
                }
                else
                {
                    _ctTaskType.selectedIndex = (int)EnumTaskType.Dungeon;
                }
            }
        }
        else if (Singleton<MapModel>.Instance.IsAoKeLaMap())
        {
            _ctTaskType.selectedIndex = (int) EnumTaskType.AoKeLa;
            _ctFunOpen.selectedIndex = 0;
            Singleton<TaskModule>.Instance.CurrShowType = ShowType.AoKeLa;
            OnUpdateAoKeLaTask(null);
            UpdateAoKeLaItemExtra();
        }
        else
        {
            _ctTaskType.selectedIndex = (int)EnumTaskType.Task;
            Singleton<TaskModule>.Instance.CurrShowType = ShowType.Main;
        }

        // Outside dungeons this stores 0, so entering the same dungeon again later switches the
        // layout again.
        _lastDungeonId = currDupId;
        OnDungeonUpdateInfo(null);
    }

    /// <summary>
    /// A challenger stage change re-runs the whole scene selection.
    /// </summary>
    private void OnChallengerStage(object obj)
    {
        OnSceneChangeFinish();
    }

    /// <summary>
    /// Applies one task event, skipping it unless a payload is given and the task pane is selected.
    /// All rebuilds the list. DELETE drops the row, its finished mark and its timer. FULFIL only
    /// clears the finished mark. ADD and REFRESH act only on tasks whose show type matches the
    /// current tab.
    /// </summary>
    private void UpdateTaskList(object obj = null)
    {
        if (obj == null || _uiMid.ctType.selectedIndex != (int)EnumViewType.TaskView)
        {
            return;
        }

        var msg = (UIEventParm.UpdateTaskOpt) obj;
        if (msg.opt == TaskOpt.All)
        {
            InitTaskList();
        }
        else if (msg.opt == TaskOpt.DELETE)
        {
            var oldIndex = -1;
            for (var i = 0; i < _showTasks.Count; i++)
            {
                if (_showTasks[i].TaskID == msg.taskId)
                {
                    oldIndex = i;
                    break;
                }
            }

            if (oldIndex > -1)
            {
                _showTasks.RemoveAt(oldIndex);
                _listTask.numItems = _showTasks.Count;
            }

            if (_submitList.ContainsKey(msg.taskId))
            {
                _submitList.Remove(msg.taskId);
            }

            StopTimer(msg.taskId);
            if (Singleton<AoKeLaModel>.Instance.IsActFunOpen() 
                && Singleton<MapModel>.Instance.IsAoKeLaMap())
            {
                UpdateAoKeLaItemExtra();
            }
        }
        else if (msg.opt == TaskOpt.FULFIL)
        {
            if (_submitList.ContainsKey(msg.taskId))
            {
                _submitList.Remove(msg.taskId);
            }
        }
        else
        {
            var newTask = Singleton<TaskModule>.Instance.GetTaskDataById(msg.taskId);
            if (newTask != null && newTask.GetShowTaskType() == Singleton<TaskModule>.Instance.CurrShowType)
            {
                if (msg.opt == TaskOpt.ADD)
                {
                    if (newTask.TaskType == 4 && isDailyTask && GetAcceptDailyCount() == 0)
                    {
                        InitTaskList();
                    }
                    else if (Singleton<TaskModule>.Instance.CurrShowType == ShowType.Main)
                    {
                        InitTaskList();
                    }
                    else
                    {
                        // A new task is inserted right after the finished block; with two finished
                        // tasks it goes in at index 2. The list is then re-sorted by GetSort, so
                        // the final position follows the sort order, and the view scrolls to the
                        // row before that index.
                        var index = _submitList.Count;
                        if (index > 0 && index <= _showTasks.Count)
                        {
                            _showTasks.Insert(index, newTask);
                        }
                        else
                        {
                            _showTasks.Insert(0, newTask);
                        }

                        _showTasks.Sort((a, b) =>
                        {
                            if (a.GetSort() < b.GetSort())
                            {
                                return -1;
                            }
                            else if (a.GetSort() == b.GetSort())
                            {
                                return 0;
                            }

                            return 1;
                        });
                        _listTask.numItems = _showTasks.Count;
                        if (_showTasks.Count >= index && index > 0)
                            _listTask.ScrollToView(index - 1);
                    }

                    if (Singleton<AoKeLaModel>.Instance.IsActFunOpen() 
                        && Singleton<MapModel>.Instance.IsAoKeLaMap())
                    {
                        UpdateAoKeLaItemExtra();
                    }
                }
                else if (msg.opt == TaskOpt.REFRESH)
                {
                    var oldIndex = -1;
                    for (var i = 0; i < _showTasks.Count; i++)
                    {
                        if (_showTasks[i].TaskID == msg.taskId)
                        {
                            oldIndex = i;
                            break;
                        }
                    }

                    // oldIndex stays -1 when the task is not listed, and the event is then
                    // ignored.
                    if (oldIndex <= -1 || oldIndex > _showTasks.Count)
                        return;
                    // A task that has just finished is recorded in _submitList and moved to the
                    // top; an unfinished one replaces its row in place.
                    if (newTask.IsTaskOver())
                    {
                        _submitList[msg.taskId] = msg.taskId;
                        _showTasks.RemoveAt(oldIndex);
                        _showTasks.Insert(0, newTask);
                        _listTask.numItems = _showTasks.Count;
                        if (_showTasks.Count >= 0)
                            _listTask.ScrollToView(0);
                    }
                    else
                    {
                        _showTasks[oldIndex] = newTask;
                        _listTask.numItems = _showTasks.Count;
                    }
                }
            }
        }

        // The "no tasks" label follows the list count after any of the branches above.
        _labFinished.visible = _showTasks.Count == 0;
    }

    private TaskData ShowEveryTaskView()
    {
        return null;
    }

    private int GetAcceptDailyCount()
    {
        var count = 0;

        return count;
    }

    /// <summary>
    /// Opens the full task window, but only while the task pane is selected.
    /// </summary>
    private void TaskBtnOnClick()
    {
        if (_uiMid.ctType.selectedIndex == (int) EnumViewType.TaskView)
        {
            UIMgr.Instance.ShowPanel(UIDefine.TaskView);
        }
    }

    /// <summary>
    /// An unlock of DailyPractice also adds the roll and bounty tasks to TaskModule. The banner
    /// then shows the function GetShowIcon returns, or is hidden when that is null. Fun_Open_Ui_3
    /// is used when that function is already open and Fun_Open_Ui_2 otherwise.
    /// </summary>
    private void OnFunChanged(object obj)
    {
        if (obj != null && (EnumFunctionId)obj == EnumFunctionId.DailyPractice)
        {
            Singleton<TaskModule>.Instance.AddRollTask();
            Singleton<TaskModule>.Instance.AddBountyTask();
        }
        var unLockMeta = Singleton<FunOpenManager>.Instance.GetShowIcon();
        if (unLockMeta == null)
        {
            _ctFunOpen.selectedIndex = 0;
            return;
        }

        _ctFunOpen.selectedIndex = 1;
        if (Singleton<FunOpenManager>.Instance.CheckFunOpen(unLockMeta.FunctionId, false))
        {
            _funOpenItem.title = LanguageManager.GetFormat("Fun_Open_Ui_3", unLockMeta.Name);
        }

        else
        {
            _funOpenItem.title = LanguageManager.GetFormat("Fun_Open_Ui_2", unLockMeta.Name);
        }

        _funOpenItem.icon = Singleton<FunOpenModule>.Instance.GetIconImg(unLockMeta.IconId);
    }

    /// <summary>
    /// With no current dungeon info, both texts are cleared and the guild and tower refreshes are
    /// skipped. Team dungeons of Easy, Normal or Difficult and epic dungeons append the remaining
    /// reward count to the title. Type 25 shows the epic score against the boss score and also
    /// returns before those refreshes.
    /// </summary>
    private void OnDungeonUpdateInfo(object obj)
    {
        var info = Singleton<DungeonModel>.Instance.curDungeonInfo;
        if (info == null)
        {
            _txtDungeonName.text = "";
            _txtDungeonDesc.text = "";
            return;
        }
        if (Singleton<DungeonModel>.Instance.curDungeonMeta != null)
        {
            var dungeonType = Singleton<DungeonModel>.Instance.curDungeonMeta.Type;
            var dungeonSubType = Singleton<DungeonModel>.Instance.curDungeonMeta.SubType;
            if (dungeonType == EnumDungeonType.Team && (dungeonSubType == EnumDungeonSubType.Easy ||
                                     dungeonSubType == EnumDungeonSubType.Normal ||
                                     dungeonSubType == EnumDungeonSubType.Difficult))
            {
                int remainReward = Singleton<DungeonModel>.Instance.GetDungeonRemainRewardCount(info.DmID);
                _txtDungeonName.text = Singleton<DungeonModel>.Instance.curDungeonMeta.Title + LanguageManager.GetFormat("DungeonDetail_27", remainReward);
                
            }
            else if (dungeonType == EnumDungeonType.EpicDungeon)
            {
                int remainReward = Singleton<DungeonModel>.Instance.GetDungeonRemainRewardCount(info.DmID);
                _txtDungeonName.text = Singleton<DungeonModel>.Instance.curDungeonMeta.Title + LanguageManager.GetFormat("DungeonDetail_28", remainReward);
            }
            else
            {
                _txtDungeonName.text = Singleton<DungeonModel>.Instance.curDungeonMeta.Title;
            }
        }

        string mapCode = Singleton<DungeonModel>.Instance.curMapCode;
        // An empty map code outside type 25 shows the TaskView_4 text. A map code equal to the
        // hero's current map lists kill progress, and any other map code shows TaskView_5.
        if (string.IsNullOrEmpty(mapCode) && Singleton<DungeonModel>.Instance.GetDungeonType() != 25)
        {
            _txtDungeonDesc.text = LanguageManager.Get("TaskView_4");
        }
        else
        {
            if (Singleton<DungeonModel>.Instance.GetDungeonType() == 25)
            {
                var meta = Singleton<DungeonModel>.Instance.GetCurEpicMeta();
                _txtDungeonDesc.text =
                    string.Format(LanguageManager.Get("CallBossTips5"), Singleton<DungeonModel>.Instance.GetEpicScore(),
                        meta.BossScores);
                return;
            }

            if (mapCode == Singleton<MapModel>.Instance.mapCode)
            {
                var list = new List<string>();
                // Each monster gets one line with its name and its current and maximum kill
                // counts, joined with newlines.
                foreach (var monster in info.MonList)
                {
                    var mMeta = Singleton<DaoManager>.Instance.Query(DBName.MonsterDB, monster.MonsterId) as MonsterMeta;
                    var mName = mMeta.MonsterName;
                    if (monster.CurKillNum >= monster.MaxKillNum)
                    {
                        list.Add(LanguageManager.GetFormat("TaskView_7", mName, monster.CurKillNum, monster.MaxKillNum));
                    }
                    else
                    {
                        list.Add(LanguageManager.GetFormat("TaskView_7", mName, monster.CurKillNum, monster.MaxKillNum));
                    }
                }

                _txtDungeonDesc.text = string.Join("\n", list);
            }
            else
            {
                _txtDungeonDesc.text = LanguageManager.Get("TaskView_5");
            }
        }
        UpdateGuildDupInfo();
        UpdateTowerInfo();
    }

    /// <summary>
    /// Refreshes the guild war component only while its page is selected.
    /// </summary>
    private void UpdateGuildDupInfo(object obj = null)
    {
        if (_uiMid.ctType.selectedIndex == (int) EnumViewType.GuildWar)
        {
            _guildWarCom.UpdateUI();
        }
    }

    /// <summary>
    /// Finds the tower boss stage that is counting down and its seconds left, returned as a
    /// one-entry dictionary keyed by those seconds. Tower rows are taken in order: the first is
    /// current unless the dungeon state has reached its state or its monster is dead, in which case
    /// the next row is used. Seconds left are (curDungeonOverTime − dupMeta.Times) + timeoutSec −
    /// server time; over time 5000, Times 3600, timeout 300 and now 1500 give 200.
    /// </summary>
    private Dictionary<int, TowerExtData> GetBossLeftTime()
    {
        var time = 0;
        var leftTime = 0;
        TowerExtData ext = null;
        int state = Singleton<DungeonModel>.Instance.GetDungeonState();
        var towerExtList = DuplicateDao.GetTowerExtDatasByDuplicateId(Singleton<DungeonModel>.Instance.curDungeonId);
        var dupMeta = Singleton<DaoManager>.Instance.Query(DBName.DuplicateDB, Singleton<DungeonModel>.Instance.curDungeonId) as DuplicateMeta;
        if (towerExtList.Count > 0)
        {
            ext = towerExtList[0];
            time = ext.timeoutSec;
            towerExtList.RemoveAt(0);
        }
        var isOutTrigger = false;
        if (ext != null)
        {
            foreach (var monster in Singleton<DungeonModel>.Instance.curDungeonInfo.MonList)
            {
                if (monster.CurKillNum >= monster.MaxKillNum && monster.MonsterId == ext.monsterId)
                {
                    isOutTrigger = true;
                    break;
                }
            }
        }
        if ((ext != null && state >= ext.state) || isOutTrigger)
        {
            if (towerExtList.Count > 0)
            {
                ext = towerExtList[0];
                time = ext.timeoutSec;
                towerExtList.RemoveAt(0);
                leftTime = (Singleton<DungeonModel>.Instance.curDungeonOverTime - dupMeta.Times) + time -
                           Singleton<TimeManager>.Instance.ServerTimeSecInt;
                // If the state is one below the next row's state, a kill of that row's monster
                // zeroes the countdown; if the state already equals it, the countdown is zeroed as
                // well.
                if (state == (ext.state - 1))
                {
                    foreach (var monster in Singleton<DungeonModel>.Instance.curDungeonInfo.MonList)
                    {
                        if (monster.CurKillNum >= monster.MaxKillNum && monster.MonsterId == ext.monsterId)
                        {
                            isOutTrigger = true;
                            time = 0;
                            leftTime = 0;
                            break;
                        }
                    }
                }
                else if (state == ext.state)
                {
                    isOutTrigger = true;
                    time = 0;
                    leftTime = 0;
                }
            }
        }
        else
        {
            leftTime = (Singleton<DungeonModel>.Instance.curDungeonOverTime - dupMeta.Times) + time -
                       Singleton<TimeManager>.Instance.ServerTimeSecInt;
            // When the first stage's time has already run out, the next row's timeout is tried
            // instead.
            if (leftTime <= 0 && towerExtList.Count > 0)
            {
                time = towerExtList[0].timeoutSec;
                ext = towerExtList[0];
                towerExtList.RemoveAt(0);
                leftTime = (Singleton<DungeonModel>.Instance.curDungeonOverTime - dupMeta.Times) + time -
                           Singleton<TimeManager>.Instance.ServerTimeSecInt;
            }
        }

        // Keyed by seconds left with the row as value; OnTowerTimer reads the single entry.
        var dic = new Dictionary<int, TowerExtData>();
        dic.Add(leftTime, ext);
        return dic;
    }

    /// <summary>
    /// Tick for _towerTimer. It ignores the timer's own arguments and recomputes from the dungeon
    /// on every tick. While time remains it shows the countdown as HH:mm:ss or mm:ss plus the boss
    /// floor; at zero it stops itself and shows the TowerTitle_10 text.
    /// </summary>
    private void OnTowerTimer(float timerLeft, bool isStopped)
    {
        var state = Singleton<DungeonModel>.Instance.GetDungeonState();
        TowerExtData ext = null;
        if (state >= 0)
        {
            var timeDic = GetBossLeftTime();
            int leftTime = 0;
            foreach (var key in timeDic)
            {
                leftTime = key.Key;
                ext = key.Value;
            }

            if (leftTime > 0)
            {
                _txtTowerBossTime.text = string.Format(LanguageManager.Get("TowerTitle_4"),
                 Singleton<TimeManager>.Instance.ConvertSecToTimeStr(leftTime, false, "HH:mm:ss", "mm:ss", "mm:ss"));
                if (ext != null)
                {
                    UpdateTowerNotifyText(ext.duplicateId, ext.state - 1, ext.monsterId);
                    
                }
                
            }
            else
            {
                _txtTowerBossTime.text = "";
                if (_towerTimer != null)
                {
                    _towerTimer.Stop();
                    _towerTimer = null;
                    _txtTowerNotify.text = LanguageManager.Get("TowerTitle_10");
                }
            }
        }
    }

    /// <summary>
    /// Searches the current dungeon's trigger rows for the one matching boss, dungeon and state,
    /// and turns its X, H and Y into a floor through MapManager. With several matches the last one
    /// wins; with none, floor 1 is shown.
    /// </summary>
    public void UpdateTowerNotifyText(int dupId, int state, int bossId)
    {
        var list = ((DuplicateTriggerDao) Singleton<DaoManager>.Instance.GetDao(DBName.DuplicateTriggerDB))
            .GetTriggerMetas(Singleton<DungeonModel>.Instance.curDungeonId);
        var floorLevel = 1;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].MonsterIdx == bossId && list[i].DuplicateId == dupId && list[i].Statues == state)
            {
                var bossPos = new UnityEngine.Vector3(list[i].X, list[i].H, list[i].Y);
                floorLevel = Singleton<MapManager>.Instance.GetMapAreaFloorByMapId(bossPos, list[i].MapCode);
            }
        }

        _txtTowerNotify.text = string.Format(LanguageManager.Get("TowerTitle_9"), floorLevel);
    }

    /// <summary>
    /// For type 30 dungeons, starts the ticker once while the state is non-negative and the dungeon
    /// is not won. It stops the ticker once the dungeon is won and the state has reached the last
    /// tower row. Other dungeon types clear the tower texts and stop any ticker. Name and
    /// description are then filled the same way as in OnDungeonUpdateInfo.
    /// </summary>
    private void UpdateTowerInfo()
    {
        if (Singleton<DungeonModel>.Instance.GetDungeonType() == 30)
        {
            var state = Singleton<DungeonModel>.Instance.GetDungeonState();
            if (state >= 0 && !Singleton<DungeonModel>.Instance.IsOverWin() && _towerTimer == null)
            {
                // Started with 0 and a 1 second interval. Only OnTowerTimer, the stop checks here
                // and OnHide stop it.
                _towerTimer = Singleton<TimeManager>.Instance.StartTimer(
                    0f,
                    1f,
                    OnTowerTimer);
            }

            var towerList =
                DuplicateDao.GetTowerExtDatasByDuplicateId(
                    Singleton<DungeonModel>.Instance.curDungeonId);
            if (Singleton<DungeonModel>.Instance.IsOverWin() && _towerTimer != null && state >= towerList.Count - 1)
            {
                _towerTimer.Stop();
                _txtTowerNotify.text = "";
                _txtTowerBossTime.text = "";
                _towerTimer = null;
            }
        }
        else
        {
            _txtTowerNotify.text = "";
            _txtTowerBossTime.text = "";
            if (_towerTimer != null)
            {
                _towerTimer.Stop();
                _txtTowerNotify.text = "";
                _txtTowerBossTime.text = "";
                _towerTimer = null;
            }
        }

        var info = Singleton<DungeonModel>.Instance.curDungeonInfo;
        if (info == null)
        {
            _txtTowerDungeonName.text = "";
            _txtTowerDungeonDesc.text = "";
            return;
        }

        _txtTowerDungeonName.text = Singleton<DungeonModel>.Instance.curDungeonMeta.Title;
        string mapCode = Singleton<DungeonModel>.Instance.curMapCode;
        if (string.IsNullOrEmpty(mapCode) && Singleton<DungeonModel>.Instance.GetDungeonType() != 25)
        {
            _txtTowerDungeonDesc.text = LanguageManager.Get("TaskView_4");
        }
        else
        {
            if(Singleton<DungeonModel>.Instance.GetDungeonType() == 25)
            {
                EpicDuplicateMeta meta = Singleton<DungeonModel>.Instance.GetCurEpicMeta();
                _txtTowerDungeonDesc.text =
                    string.Format(LanguageManager.Get("CallBossTips5"), Singleton<DungeonModel>.Instance.GetEpicScore(),
                        meta.BossScores);
                return;
            }

            if (mapCode == Singleton<MapModel>.Instance.mapCode)
            {
                var list = new List<string>();
                foreach (var monster in info.MonList)
                {
                    var mMeta = Singleton<DaoManager>.Instance.Query(DBName.MonsterDB, monster.MonsterId) as MonsterMeta;
                    var mName = mMeta.MonsterName;
                    if (monster.CurKillNum >= monster.MaxKillNum)
                    {
                        list.Add(LanguageManager.GetFormat("TaskView_7", mName, monster.CurKillNum, monster.MaxKillNum));
                    }
                    else
                    {
                        list.Add(LanguageManager.GetFormat("TaskView_7", mName, monster.CurKillNum, monster.MaxKillNum));
                    }
                }

                _txtTowerDungeonDesc.text = string.Join("\n", list);
            }
            else
            {
                _txtTowerDungeonDesc.text = LanguageManager.Get("TaskView_5");
            }
        }
    }

    /// <summary>
    /// Siege counters may change outside a siege; the pane is refreshed only while one is running.
    /// </summary>
    private void OnMonsterInvadeNpcInfo(object obj)
    {
        if (Singleton<MonsterSiegeModel>.Instance.InMonsterSiege())
        {
            _monsterSiegeCom.UpdateUI();
        }
    }

    /// <summary>
    /// Stops and forgets one task's countdown. It does nothing when no timer exists, so callers may
    /// call it without checking.
    /// </summary>
    private void StopTimer(int taskId)
    {
        if (_timers.TryGetValue(taskId, out Timer timer))
        {
            timer.Stop();
            _timers.Remove(taskId);
        }
    }

    /// <summary>
    /// Boss HP updates are forwarded only while the guild war page is selected and a payload is
    /// present.
    /// </summary>
    private void OnGuildDupBossHp(object obj)
    {
        if (_uiMid.ctType.selectedIndex != (int) EnumViewType.GuildWar
            || obj == null)
        {
            return;
        }
        _guildWarCom.UpdateBossHp(obj);
    }

    private void UpdateTerriWarInfo(object obj = null)
    {
        _guildWarCom.UpdateTerriWarInfo();
    }
    
    private void OnTerriWarEnd(object obj)
    {
        _guildWarCom.StopTerriWarUpdate();
    }
    
    /// <summary>
    /// When territory war data arrives while the hero is in the war, the panel switches to the
    /// guild war pane and refreshes it.
    /// </summary>
    private void OnIinitTerriWarInfo(object obj)
    {
        if (Singleton<TerritoryModel>.Instance.IsInTerriWar())
        {
            _uiMid.cActivity.selectedIndex = 2;
            _uiMid.ctType.selectedIndex = (int) EnumViewType.GuildWar;
            UpdateTerriWarInfo();
        }
    }

    private void UpdateTerriWarBuff(object obj = null)
    {
        _guildWarCom.UpdateTerriWarBuff();
    }

    /// <summary>
    /// The button title comes from FunctionInterfaceLinkDB, and the id is stored on the button for
    /// OnClickSubItem.
    /// </summary>
    private void OnSubItemRender(int index, GObject obj)
    {
        int funcId = _subMenuData[index];
        var btn = (GButton)obj;
        var meta = Singleton<DaoManager>.Instance.Query(DBName.FunctionInterfaceLinkDB, funcId) as FunctionInterfaceLinkMeta;
        btn.title = meta.TargetName;
        btn.data = funcId;
    }

    /// <summary>
    /// Id 1089 gets roll task handling: with an active roll it opens the round view, or only shows
    /// a tip at roll 10 when that roll is finished; without a roll it asks the server for a new
    /// one. Every other id goes to InterfaceJumpManager, and the menu closes after any choice.
    /// </summary>
    private void OnClickSubItem(EventContext context)
    {
        int id = (int) ((GButton) context.data).data;
        if (id == 1089)
        {
            if (Singleton<TaskModule>.Instance.currentRollData != null)
            {
                if (Singleton<TaskModule>.Instance.currentRollData.rollId == 10 
                    && Singleton<TaskModule>.Instance.currentRollData.IsTaskOver())
                {
                    Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("RollTaskTip_6"));
                }
                else
                {
                    UIMgr.Instance.Broadcast(UIEventType.OnOpenRoundTaskView, Singleton<TaskModule>.Instance.currentRollData);
                }
            }
            else
            {
                Singleton<TaskModule>.Instance.SendRollTaskNewAccept();
            }
        }
        else
        {
            Singleton<InterfaceJumpManager>.Instance.JumpInterface(id);
        }
        _objSubList.visible = false;
    }

    private void OnClickLink(EventContext context)
    {
        Singleton<ToolManager>.Instance.ClickLink((string)context.data);
    }

    private void OnClickMonsterSiege(EventContext context)
    {
        UIMgr.Instance.ShowPanel(UIDefine.MonsterSiegeView);
    }

    /// <summary>
    /// Shows remaining/max AoKeLa tasks, clamped at 0; max 10 with 12 finished shows 0 / 10. A
    /// property change also shows a tip half a second later, green while tasks remain and red at
    /// zero. The direct call from OnSceneChangeFinish passes null, so the tip is skipped there.
    /// </summary>
    private void OnUpdateAoKeLaTask(PropertyData.Property property)
    {
        if (!Singleton<MapModel>.Instance.IsAoKeLaMap()
            || !Singleton<AoKeLaModel>.Instance.IsActFunOpen())
        {
            return;
        }

        var maxCount = Singleton<AoKeLaModel>.Instance.GetMaxAoKeLaTaskNum();
        var reMainNum = Math.Max(0L,
            maxCount - Singleton<AoKeLaModel>.Instance.GetTodayFinishAoKeLaTaskNum());
        _labTaskCount.title = LanguageManager.GetFormat("TaskView_17", reMainNum, maxCount);
        if (property != null)
        {
            // The delayed tip uses reMainNum as captured at this call, not a fresh value.
            Singleton<TimeManager>.Instance.DelayDoByTime(0.5f, () =>
            {
                var color = reMainNum > 0 ? "3DEE34" : "E24535";
                var content =
                    LanguageManager.GetFormat("AoKeLa_4", color, reMainNum);
                Singleton<ToolManager>.Instance.ShowLineTip(content);
            });
        }
    }

    /// <summary>
    /// Writes the extra task count reported by AoKeLaModel into the counter label's extra text.
    /// </summary>
    private void UpdateAoKeLaItemExtra()
    {
        Singleton<AoKeLaModel>.Instance.GetItemExtraTaskNum(out var extraNum);
        _txtExtraNum.text = LanguageManager.GetFormat("AoKeLa_5", extraNum);
    }
}
