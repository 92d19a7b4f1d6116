/*
 * Shows the battle pass task panel with a daily list and a season list; each row shows the task's
 * description, progress, experience reward, and go and claim buttons. RefreshPage rebuilds the two
 * buckets in nowAllTask from the season pass task table, keeping only tasks of the current season
 * config. Within each bucket, claimable tasks come first, then unfinished ones, then claimed ones.
 * It then sets both list sizes, which drives the two renderers. RefreshPage runs on OnShow and on
 * each BattlePassRefresh event while the listener is added. Red dots are bound to the two tab
 * buttons in OnCreate and unbound in OnDestroy.
 */
using System.Collections.Generic;

public class BattlePassMissionView : UIPanelBase
{
    private MidBattlePassMissionView _uiMid;
    private FairyGUI.GButton _mBtnDaily;
    private FairyGUI.GButton _mBtnSeason;
    
    //当前奖励，分为每日、每周、每季
    private Dictionary<int, List<PassTaskMeta>> nowAllTask=new Dictionary<int, List<PassTaskMeta>>();
    
    //每一个分类中结束任务数量，用作插入任务位置计算
    private Dictionary<int,int> finishedTaskNums=new Dictionary<int, int>();

    private FairyGUI.GButton _mBtnWeek;
    
    public override void OnInitUIMid()
    {
        // OnCreate reads _uiMid's buttons and lists, so it needs this to have run first.
        _uiMid = new MidBattlePassMissionView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);

        //组件动态赋值
        _mBtnDaily = _uiMid.btnList.GetChild("btnDaily").asButton;
        _mBtnSeason = _uiMid.btnList.GetChild("btnSeason").asButton;
        _mBtnWeek = _uiMid.btnList.GetChild("btnWeek").asButton;
        // The weekly tab is hidden; only bucket 1 (daily list) and bucket 3 (season list) are ever
        // built.
        _mBtnWeek.visible = false;

        var btnDaily = (FairyGUI.GComponent)_uiMid.btnList.GetChild("btnDaily").asButton;
        // Both text fields of each tab button get the same localized string.
        btnDaily.GetChild("title").asTextField.text = LanguageManager.Get("BattlePassDailyTab");
        btnDaily.GetChild("title1").asTextField.text = LanguageManager.Get("BattlePassDailyTab");
        var btnSeason = (FairyGUI.GComponent)_uiMid.btnList.GetChild("btnSeason").asButton;
        btnSeason.GetChild("title").asTextField.text = LanguageManager.Get("BattlePassDailySeaonTab");
        btnSeason.GetChild("title1").asTextField.text = LanguageManager.Get("BattlePassDailySeaonTab");

        _uiMid.dailyContentList.itemRenderer = OnDailyContentListRender;
        _uiMid.seasonContentList.itemRenderer = OnSeasonContentListRender;
        
        // These bindings are paired with the RemoveObjectBind calls in OnDestroy.
        Singleton<RedManager>.Instance.AddObjectBind(_mBtnDaily, (int) RedNodeType.BattlePassDailyBtnRedNode);
        Singleton<RedManager>.Instance.AddObjectBind(_mBtnSeason, (int) RedNodeType.BattlePassSeasonBtnRedNode);
    }

    public override void OnDestroy()
    {
        Singleton<RedManager>.Instance.RemoveObjectBind(_mBtnDaily, null);
        Singleton<RedManager>.Instance.RemoveObjectBind(_mBtnSeason, null);
        base.OnDestroy();
    }

    private void OnSeasonContentListRender(int index, FairyGUI.GObject item)
    {
        var itemCom = item as FairyGUI.GComponent;
        // Only indices inside bucket 3 are drawn; any other index leaves the item as it was.
        if (index < nowAllTask[3].Count)
        {
            var taskCfg = nowAllTask[3][index];
            if (taskCfg != null)
            {
                var cTaskState = itemCom.GetController("cTaskSatuts");
                var cIsSeasonMission = itemCom.GetController("cIsSeasonMission");
                var textTaskName = itemCom.GetChild("textTaskName").asTextField;
                var textFinishTimes = itemCom.GetChild("textFinishTimes").asTextField;
                // A null status means no progress is recorded yet, and the row then shows 0
                // against Num.
                var taskData = Singleton<BattlePassModel>.Instance.GetSeasonTaskStatus(taskCfg.ID);
                
                var rewardItemCom = itemCom.GetChild("reward") as CommonItemCom;
                // The reward cell shows item 803, with the task's Experience as its count.
                rewardItemCom.SetData(803, taskCfg.Experience);
                rewardItemCom.AddClickShowTip();
                
                var btnGo = itemCom.GetChild("btnGo").asButton;
                var btnGet = itemCom.GetChild("btnGet").asButton;
            
                
                // %s is replaced by the target count, e.g. a description with %s and Num 5 shows 5
                // in its place.
                textTaskName.text = taskCfg.TaskDescription.Replace("%s", taskCfg.Num.ToString());
                
                cIsSeasonMission.selectedIndex = 0;
                
                // State pages: 3 when already claimed (Geted > 0), 2 when Value has reached Num,
                // else 0; e.g. Value 5, Num 5 and Geted 0 gives page 2. Page 1 is never chosen
                // here.
                if (taskData != null)
                {
                    if (taskData.Geted>0)
                    {
                        cTaskState.selectedIndex = 3;
                    }
                    else if(taskData.Value>=taskCfg.Num)
                    {
                        cTaskState.selectedIndex = 2;
                    }
                    else
                    {
                        cTaskState.selectedIndex = 0;
                    }
                    textFinishTimes.SetVar("nowCount",taskData.Value.ToString()).SetVar("allCount",taskCfg.Num.ToString()).FlushVars();
                }
                else
                {
                    cTaskState.selectedIndex = 0;
                    textFinishTimes.SetVar("nowCount","0").SetVar("allCount",taskCfg.Num.ToString()).FlushVars();
                }
                
                // onClick.Set replaces any earlier handler, so re-rendering a reused row does not
                // stack handlers. A non-empty UIName is parsed as an int jump id and the panel
                // hides after the jump; an empty one shows Notice as a tip.
                btnGo.onClick.Set(() =>
                {
                    if (taskCfg.UIName == ""||string.IsNullOrEmpty(taskCfg.UIName))
                    {
                        Singleton<ToolManager>.Instance.ShowLineTip(taskCfg.Notice);
                    }
                    else
                    {
                        string uiName = taskCfg.UIName;
                        Singleton<InterfaceJumpManager>.Instance.JumpInterface(int.Parse(uiName));
                        Hide();
                    }
                });
                
                btnGet.onClick.Set(() =>
                {
                    Singleton<BattlePassModule>.Instance.SendGetPassTaskRewardReq(taskCfg.ID);
                });

            }
        }
    }

    /// <summary>
    /// Same layout and state logic as OnSeasonContentListRender, but reading bucket 1; progress
    /// also comes from GetSeasonTaskStatus, so a change to one renderer usually needs the same
    /// change in the other.
    /// </summary>
    private void OnDailyContentListRender(int index, FairyGUI.GObject item)
    {
        var itemCom = item as FairyGUI.GComponent;
        if (index < nowAllTask[1].Count)
        {
            var taskCfg = nowAllTask[1][index];
            if (taskCfg != null)
            {
                var cTaskState = itemCom.GetController("cTaskSatuts");
                var cIsSeasonMission = itemCom.GetController("cIsSeasonMission");
                var textTaskName = itemCom.GetChild("textTaskName").asTextField;
                var textFinishTimes = itemCom.GetChild("textFinishTimes").asTextField;
                var taskData = Singleton<BattlePassModel>.Instance.GetSeasonTaskStatus(taskCfg.ID);
                
                var rewardItemCom = itemCom.GetChild("reward") as CommonItemCom;
                rewardItemCom.SetData(803, taskCfg.Experience);
                rewardItemCom.AddClickShowTip();
                
                var btnGo = itemCom.GetChild("btnGo").asButton;
                var btnGet = itemCom.GetChild("btnGet").asButton;
            
                
                textTaskName.text = taskCfg.TaskDescription.Replace("%s", taskCfg.Num.ToString());
                
                cIsSeasonMission.selectedIndex = 0;
                
                if (taskData != null)
                {
                    if (taskData.Geted>0)
                    {
                        cTaskState.selectedIndex = 3;
                    }
                    else if(taskData.Value>=taskCfg.Num)
                    {
                        cTaskState.selectedIndex = 2;
                    }
                    else
                    {
                        cTaskState.selectedIndex = 0;
                    }
                    textFinishTimes.SetVar("nowCount",taskData.Value.ToString()).SetVar("allCount",taskCfg.Num.ToString()).FlushVars();
                }
                else
                {
                    cTaskState.selectedIndex = 0;
                    textFinishTimes.SetVar("nowCount","0").SetVar("allCount",taskCfg.Num.ToString()).FlushVars();
                }
                
                btnGo.onClick.Set(() =>
                {
                    if (taskCfg.UIName == ""||string.IsNullOrEmpty(taskCfg.UIName))
                    {
                        Singleton<ToolManager>.Instance.ShowLineTip(taskCfg.Notice);
                    }
                    else
                    {
                        string uiName = taskCfg.UIName;
                        Singleton<InterfaceJumpManager>.Instance.JumpInterface(int.Parse(uiName));
                        Hide();
                    }
                });
                
                btnGet.onClick.Set(() =>
                {
                    Singleton<BattlePassModule>.Instance.SendGetPassTaskRewardReq(taskCfg.ID);
                });

            }
        }
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        RefreshPage();
    }

    /// <summary>
    /// obj is not used; it lets this method serve as the BattlePassRefresh listener.
    /// </summary>
    private void RefreshPage(object obj = null)
    {
        //获取任务数据
        var taskAllList = (Singleton<DaoManager>.Instance.GetDao(DBName.PassTaskDB) as PassTaskDao).QueryPassTask(Constant.EnumBattlePass.Season);
        
        //获取当前赛季战令配置ID
        var nowSeason = Singleton<BattlePassModel>.Instance.GetSeasonNowPassConfig().ID;

        // Rebuilt from scratch each time. Only TaskType 1 and 3 get buckets, so the indexing below
        // needs every current-season task to have one of those types.
        nowAllTask.Clear();
        nowAllTask.Add(1,new List<PassTaskMeta>());
        nowAllTask.Add(3,new List<PassTaskMeta>());

        finishedTaskNums.Clear();
        finishedTaskNums.Add(1,0);
        finishedTaskNums.Add(3,0);

        for (int i = 0; i < taskAllList.Count; i++)
        {
            var nowTaskCfg = taskAllList[i];
            // Tasks from other season configs are skipped.
            if (nowTaskCfg.ActivityId==nowSeason)
            {
                var taskData = Singleton<BattlePassModel>.Instance.GetSeasonTaskStatus(nowTaskCfg.ID);
                if (taskData!=null)
                {
                    // Claimed tasks (Geted == 1) are appended and counted, so the claimed block
                    // always sits at the end of the bucket.
                    if (taskData.Geted==1)
                    {
                        nowAllTask[nowTaskCfg.TaskType].Add(nowTaskCfg);
                        finishedTaskNums[nowTaskCfg.TaskType]++;
                    }
                    else if(nowTaskCfg.Num<=taskData.Value)
                    {
                        // Claimable tasks go to the front, so a later one ends up ahead of an
                        // earlier one.
                        nowAllTask[nowTaskCfg.TaskType].Insert(0,nowTaskCfg);
                    }
                    else
                    {
                        // Inserts just before the claimed block, at position Count - finished.
                        // E.g. [claimable, unfinished, claimed, claimed] with 2 finished gives
                        // inserIndex 3, so the task is inserted at 2, after the unfinished one.
                        int inserIndex = nowAllTask[nowTaskCfg.TaskType].Count + 1 - finishedTaskNums[nowTaskCfg.TaskType];
                        nowAllTask[nowTaskCfg.TaskType].Insert(inserIndex-1,nowTaskCfg);
                    }
                }
                else
                {
                    // A task with no status yet counts as unfinished and takes the same position.
                    int inserIndex = nowAllTask[nowTaskCfg.TaskType].Count + 1 - finishedTaskNums[nowTaskCfg.TaskType];
                    nowAllTask[nowTaskCfg.TaskType].Insert(inserIndex-1,nowTaskCfg);
                }
            }
        }
        
        // Setting numItems makes each list render that many rows from its bucket.
        _uiMid.dailyContentList.numItems = nowAllTask[1].Count;
        _uiMid.seasonContentList.numItems = nowAllTask[3].Count;
    }

    public override void OnAddUIListener()
    {
        // Paired with the RemoveListener in OnRemoveUIListener.
        AddListener(UIEventType.BattlePassRefresh, RefreshPage);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.BattlePassRefresh, RefreshPage);
    }
}
