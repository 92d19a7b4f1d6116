/*
 * Shows the war-order stage ladder: a virtual list of every StageTargetDB row, plus details for
 * the selected level. The details compare the selected level's attributes with the next level's
 * and show the requirements to advance, the daily gift, and the tasks from the next level's
 * config. Config rows are queried by index, so levels are treated as ids 0 to max-1, where max is
 * the row count read in InitView. selectLevel is the shared state: OnShow and each StageUpdate
 * event reset it to the hero's current level, a click on an unlocked tab changes it, and every
 * Update method reads it.
 */
using System.Collections.Generic;
using FairyGUI;
using NetCmd;
using UnityEngine;

public class StageView : UIPanelBase
{
    private MidStageView _uiMid;
    /// <summary>
    /// Name color per config Quality value, written as UBB color tags; a Quality outside 0–4 throws
    /// KeyNotFoundException in OnLevelItemRender.
    /// </summary>
    private Dictionary<int, string> StageQuality = new Dictionary<int, string>
    {
        [0] = "#EA7E7E",
        [1] = "#71A162",
        [2] = "#009cbd",
        [3] = "#ab42e2", 
        [4] = "#e15e17"
    };

    /// <summary>
    /// Index of the level being viewed; OnLevelItemClick accepts only values up to the hero's
    /// current level.
    /// </summary>
    private int selectLevel;
    private int max;
    private bool isStaged;
    /// <summary>
    /// Tells OnAttriRender which attribute list to read; UpdateLevelInfo sets it right before
    /// setting numItems.
    /// </summary>
    private bool isNext;
    private List<PropData> nextAttris;
    private List<PropData> curAttris;
    /// <summary>
    /// Task ids from the next level's config, indexed by OnTaskItemRender.
    /// </summary>
    private List<int> taskMetas;
    private List<ItemInfo> dailyRewards;

    private CommmonBgCom commmonBgCom;
    private Controller posCrl;
    private GList levelList;
    private GList taskList;
    private GTextField maxTips;
    private GComponent curInfo;
    private GComponent nextInfo;
    private GImage arrowObj;

    //每日奖励
    private GList rewardList;
    private GComponent cond1;
    private GComponent cond2;
    private GTextField stagedText;
    private GTextField stagedMaxText;
    private GGroup rewardGroup;
    private GImage btnUpRed;
    private GButton btnUp;
    private GImage btnRewardRed;
    private GButton btnReward;

    /// <summary>
    /// One BattleTaskItem wrapper per list cell, keyed by the cell's GameObject instance id, so a
    /// reused cell is wrapped only once.
    /// </summary>
    private Dictionary<int, BattleTaskItem> taskListItem = new Dictionary<int, BattleTaskItem>();
    public override void OnInitUIMid()
    {
        _uiMid = new (view);
    }

    public override void OnCreate(object obj = null)
    {
        commmonBgCom = view.GetChild("n17") as CommmonBgCom;
        commmonBgCom.Init(this, "");
        InitMaskLayer();
        InitView();
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        Reset();
        UpdateView();
    }

    public void Reset()
    {
        selectLevel = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WarOrderLevel);
    }

    public void InitView()
    {
        posCrl = _uiMid.battleLevel.GetController("posCrl");
        levelList = _uiMid.battleLevel.GetChild("levelList").asList;
        levelList.itemRenderer = OnLevelItemRender;
        levelList.onClickItem.Add(OnLevelItemClick);
        // Virtual list: only visible rows are rendered and rows are recycled, so OnLevelItemRender
        // sets every widget on each call.
        levelList.SetVirtual();
        taskList = _uiMid.battleLevel.GetChild("taskList").asList;
        taskList.itemRenderer = OnTaskItemRender;
        maxTips = _uiMid.battleLevel.GetChild("maxTips").asTextField;
        curInfo = _uiMid.battleLevel.GetChild("curInfo").asCom;
        nextInfo = _uiMid.battleLevel.GetChild("nextInfo").asCom;
        arrowObj = _uiMid.battleLevel.GetChild("n48").asImage;
        rewardList = _uiMid.battleLevel.GetChild("rewardList").asList;
        rewardList.itemRenderer = OnRewardItemRender;
        rewardGroup = _uiMid.battleLevel.GetChild("reward").asGroup;
        cond1 = _uiMid.battleLevel.GetChild("cond1").asCom;
        cond2 = _uiMid.battleLevel.GetChild("cond2").asCom;
        btnUpRed = _uiMid.battleLevel.GetChild("conRed").asImage;
        stagedText = _uiMid.battleLevel.GetChild("n41").asTextField;
        stagedMaxText = _uiMid.battleLevel.GetChild("n37").asTextField;
        btnUp = _uiMid.battleLevel.GetChild("btnUp").asButton;
        btnUp.onClick.Set(OnClickUp);
        btnRewardRed = _uiMid.battleLevel.GetChild("rewardRed").asImage;
        btnReward = _uiMid.battleLevel.GetChild("btnReward").asButton;
        btnReward.onClick.Set(OnClickReward);

        List<IMeta> metaList = Singleton<DaoManager>.Instance.QueryAll(DBName.StageTargetDB);
        // Number of stage levels; the bound checks below compare against max - 1, the top level.
        max = metaList.Count;
    }

    public void UpdateView()
    {
        UpdateTabList();
        UpdateLevelView();
    }

    public void UpdateTabList()
    {
        levelList.numItems = max;
        levelList.selectedIndex = selectLevel;
    }

    public void UpdateLevelView()
    {
        int level = 0;
        level = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WarOrderLevel);
        // True for levels already surpassed, which shows the reached text and hides the upgrade
        // button.
        isStaged = selectLevel < level;
        UpdateLevelInfo(selectLevel, curInfo, false);
        // The next-level call runs second, so its result decides arrowObj and posCrl; at the top
        // level it hides the next panel and switches posCrl to 1.
        UpdateLevelInfo(selectLevel + 1, nextInfo, true);
        UpdateStageCond();
        UpdateUpRewards();
        UpdateTaskView();
    }

    public void UpdateLevelInfo(int level, GComponent com, bool isNext)
    {
        // A level past the last config row gets no panel: with max 10, level 10 hides the
        // component.
        bool isShow = level > max - 1;
        com.visible = !isShow;
        arrowObj.visible = !isShow;
        if (isShow)
        {
            posCrl.selectedIndex = 1;
            return;
        }
        posCrl.selectedIndex = 0;
        GTextField powerTxt = com.GetChild("power").asTextField;
        GList attriList = com.GetChild("attriList").asList;
        attriList.itemRenderer = OnAttriRender;
        GTextField title = (com.GetChild("title").asLabel).GetChild("title").asTextField;
        // Must be set before numItems: a non-virtual FairyGUI list renders its items when numItems
        // is assigned, and OnAttriRender chooses its list by this flag.
        this.isNext = isNext;
        StageTargetMeta meta = Singleton<DaoManager>.Instance.Query(DBName.StageTargetDB, level, true) as StageTargetMeta;
        if (isNext)
        {
            nextAttris = meta.GetAttribute();
            title.text = LanguageManager.Get("StageTip_6");
            attriList.numItems = nextAttris.Count;
        }
        else
        {
            curAttris = meta.GetAttribute();
            title.text = LanguageManager.Get("StageTip_5");
            attriList.numItems = curAttris.Count;
        }
        powerTxt.text = meta.GetPower().ToString();
    }

    public void UpdateTaskView()
    {
        // The tasks shown belong to the level above the selection, i.e. what is needed to advance
        // from it; at the top level the max tip replaces the list.
        int nextLevel = selectLevel + 1;
        bool isShow = nextLevel >= max;
        maxTips.visible = isShow;
        taskList.visible = !isShow;
        if (isShow)
        {
            return;
        }
        StageTargetMeta meta = Singleton<DaoManager>.Instance.Query(DBName.StageTargetDB, nextLevel, true) as StageTargetMeta;
        taskMetas = meta.GetTaskNum();
        taskList.numItems = taskMetas.Count;
    }

    public void UpdateUpRewards()
    {
        int level = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WarOrderLevel);
        StageTargetMeta meta = Singleton<DaoManager>.Instance.Query(DBName.StageTargetDB, selectLevel, true) as StageTargetMeta;
        dailyRewards = meta.GetDailyGift();
        // With no daily gift the whole group is hidden and the button states below are left
        // unchanged.
        rewardGroup.visible = dailyRewards.Count > 0;
        if (dailyRewards.Count > 0)
        {
            rewardList.numItems = dailyRewards.Count;
            // The claim button appears for levels 1 to max-1 and is enabled only for the hero's
            // current level while today's gift is unclaimed; level 0 never shows it.
            btnReward.visible = selectLevel <= max - 1 && selectLevel > 0;
            btnReward.enabled = !Singleton<StageModule>.Instance.StageDailyRewardIsGet() && selectLevel == level;
            btnRewardRed.visible = false;
            btnRewardRed.visible = Singleton<StageModule>.Instance.IsDailyRed() && selectLevel > 0 && selectLevel == level;
        }
    }

    public void UpdateStageCond()
    {
        int level = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WarOrderLevel);
        // At the top level the requirement items are not refreshed and the upgrade button is
        // hidden; otherwise the button shows only for a level not yet surpassed.
        bool isMax = selectLevel >= max - 1;
        stagedMaxText.visible = isMax;
        if (!isMax)
        {
            UpdateCondItem(cond1, CondType.RoleLevel);
            UpdateCondItem(cond2, CondType.Fame);
        }
        stagedText.visible = isStaged;
        btnUp.visible = !isStaged && !isMax;
        btnUpRed.visible = false;
        btnUpRed.visible = Singleton<StageModule>.Instance.IsStageUp() && selectLevel == level;
    }

    public void UpdateRewardItem(GComponent com, ItemInfo itemInfo)
    {
        (com as CommonItemCom).SetData(itemInfo.itemId, itemInfo.itemCount);
        (com as CommonItemCom).AddClickShowTip();
    }

    public void UpdateCondItem(GComponent com, CondType condType)
    {
        GTextField name = com.GetChild("name").asTextField;
        GTextField process = com.GetChild("process").asTextField;
        // The next level is clamped into 1..max-1: selectLevel 0 reads row 1, and with max 10,
        // selectLevel 9 reads row 9 instead of a row 10.
        StageTargetMeta meta = Singleton<DaoManager>.Instance.Query(DBName.StageTargetDB, Mathf.Clamp(selectLevel + 1, 1, max - 1), true) as StageTargetMeta;
        if (condType == CondType.RoleLevel)
        {
            int cur = Singleton<HeroModel>.Instance.GetLevel();
            int target = meta.NeedLevel;
            name.text = LanguageManager.Get("StageTip_1");
            // Progress is written as current/target with UBB color tags.
            process.text = $"[color=#00c613]{cur}[/color]/[color=#9e4210]{target}[/color]";
            return;
        }
        if (condType == CondType.Fame)
        {
            int cur = Mathf.FloorToInt(Singleton<StageModule>.Instance.GetCurFame());
            int target = meta.NeedReputation;
            name.text = LanguageManager.Get("StageTip_2");
            process.text = $"[color=#ff830a]{cur}[/color]/[color=#9e4210]{target}[/color]";
        }
    }

    #region 列表渲染
    public void OnLevelItemRender(int index, GObject obj)
    {
        int realIdx = index;
        // The row index is stored in data for OnLevelItemClick.
        obj.data = index;
        GComponent com = (GComponent)obj;
        GImage currObj = com.GetChild("curObj").asImage;
        GTextField name = com.GetChild("name").asTextField;
        GTextField name1 = com.GetChild("name1").asTextField;
        GImage lockIcon = com.GetChild("lock").asImage;
        GImage lockMask = com.GetChild("mask").asImage;
        GImage red = com.GetChild("red").asImage;
        Controller isLockCrl = com.GetController("isLock");

        // A missing config row logs and leaves the recycled row showing its previous content.
        StageTargetMeta meta = Singleton<DaoManager>.Instance.Query(DBName.StageTargetDB, index, true) as StageTargetMeta;
        if (meta == null)
        {
            Debug.Log(string.Format("战阶配置未找到：{0}", realIdx));
            return;
        }
        int curLv = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WarOrderLevel);
        int quality = meta.Quality;
        name.text = $"[color={StageQuality[quality]}]{meta.Name}[/color]";
        name1.text = $"[color={StageQuality[quality]}]{meta.Name}[/color]";
        currObj.visible = realIdx == curLv;
        // Levels above the hero's current one are drawn locked.
        lockIcon.visible = realIdx > curLv;
        lockMask.visible = realIdx > curLv;
        red.visible = false;
        isLockCrl.selectedIndex = realIdx > curLv ? 1 : 0;
        red.visible = Singleton<StageModule>.Instance.StageTabRed(realIdx);
    }

    public void OnTaskItemRender(int index, GObject obj)
    {
        // The row's data holds index + 1, while taskMetas is read with the plain index.
        int realIdx = index + 1;
        obj.data = realIdx;
        // Recycled cells keep their GameObject, so the instance id finds the wrapper built the
        // first time; Awake is given the cell before SetData fills it.
        int objId = obj.displayObject.gameObject.GetInstanceID();
        if (!taskListItem.ContainsKey(objId))
        {
            taskListItem.Add(objId, new BattleTaskItem());
            taskListItem[objId].panelType = UIDefine.BattleTaskItem;
            taskListItem[objId].Awake(obj.asCom);
        }
        // Every row gets the same pass state, derived from where selectLevel sits relative to the
        // hero's level.
        int passState = GetPassState();
        taskListItem[objId].SetData(taskMetas[index], passState);
    }

    public int GetPassState()
    {
        // Below the current level gives Passed, above gives Upcoming, equal gives Passing.
        int stage = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WarOrderLevel);
        if (selectLevel < stage)
        {
            return (int)StagePassState.Passed;
        }
        if (selectLevel > stage)
        {
            return (int)StagePassState.Upcoming;
        }
        return (int)StagePassState.Passing;
    }

    public void OnAttriRender(int index, GObject obj)
    {
        GComponent item = obj as GComponent;
        GTextField typeTxt = item.GetChild("name").asTextField;
        GTextField numTxt = item.GetChild("num").asTextField;
        // Even rows show the striped background.
        item.GetChild("n3").asImage.visible = index % 2 == 0;
        if (isNext)
        {
            var propId = nextAttris[index].propId;
            AttributeDisplayMeta meta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, propId, true) as AttributeDisplayMeta;
            typeTxt.text = meta.Display;
            numTxt.text = nextAttris[index].propVal.ToString();
        }
        else
        {
            var propId = curAttris[index].propId;
            AttributeDisplayMeta meta = Singleton<DaoManager>.Instance.Query(DBName.AttributeDisplayDB, propId, true) as AttributeDisplayMeta;
            typeTxt.text = meta.Display;
            numTxt.text = curAttris[index].propVal.ToString();
        }
    }

    public void OnRewardItemRender(int index, GObject obj)
    {
        obj.data = index;
        UpdateRewardItem(obj.asCom, dailyRewards[index]);
    }
    #endregion

    #region 界面交互
    public void OnLevelItemClick(EventContext context)
    {
        int idx = (int)(((GObject)context.data).data);
        int curLv = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WarOrderLevel);
        // The click has already moved the list selection, so a locked level re-runs UpdateTabList
        // to restore selectLevel as the selected index.
        if (idx > curLv)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("StageTip_10"));
            UpdateTabList();
            return;
        }
        selectLevel = idx;
        UpdateLevelView();
    }

    public void OnClickUp(EventContext context)
    {
        int level = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WarOrderLevel);
        // Requirements come from the level above the hero's actual level, not the viewed one,
        // clamped as in UpdateCondItem; role level is checked before fame, and the first failure
        // shows its tip.
        StageTargetMeta meta = Singleton<DaoManager>.Instance.Query(DBName.StageTargetDB, Mathf.Clamp(level + 1, 1, max - 1), true) as StageTargetMeta;
        int cur = Singleton<HeroModel>.Instance.GetLevel();
        int target = meta.NeedLevel;
        if (cur < target) //未达到角色等级
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("StageTip_3"));
            return;
        }
        int curFame = Singleton<StageModule>.Instance.GetCurFame();
        int targetFame = meta.NeedReputation;
        if (curFame < targetFame)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("StageTip_4"));
            return;
        }
        // The sound plays right after the request is sent, and only when a hero agent exists to
        // give the 3D position.
        Singleton<StageModule>.Instance.SendStageUp();
        if (MonoSingleton<CharManager>.Instance.GetHeroAgent() != null)
        {
            MonoSingleton<AudioManager>.Instance.Play3DSound("Audio/ui/levelup_Limitation_Lift01.wav", 0, true, false, true, MonoSingleton<CharManager>.Instance.GetHeroAgent().GetPos(), null);
        }
    }

    public void OnClickReward(EventContext context)
    {
        int level = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WarOrderLevel);
        // Levels above the current one cannot claim; the request goes out only after the confirm
        // dialog and carries the viewed level.
        if (selectLevel > level)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("StageTip_8");
            return;
        }

        Singleton<ToolManager>.Instance.ShowCheck(LanguageManager.Get("ToolManager_1"), LanguageManager.Get("StageTip_9"),
                delegate ()
                {
                    Singleton<StageModule>.Instance.SendGetReward(2, selectLevel);
                });
    }


    public void OnUpdateView(object obj = null)
    {
        // A stage change event snaps the view back to the hero's current level and redraws
        // everything.
        selectLevel = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_WarOrderLevel);
        UpdateView();
    }
    #endregion

    #region 事件
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.StageUpdate, OnUpdateView);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.StageUpdate, OnUpdateView);
    }
    #endregion

    /// <summary>
    /// Selects which requirement UpdateCondItem writes into a condition component.
    /// </summary>
    public enum CondType
    {
        RoleLevel = 1,
        Fame = 2,
    }
}
