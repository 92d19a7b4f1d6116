/*
 * Runs a tabbed season panel and a season achievement view. SeasonView maps page indexes 0 to 3 to
 * sub-views. It keeps curPageIdx in step with the ctPage controller. When MapModel reports
 * IsKFMap, it forces page 1. SeasonMedalAchieveSubView fills a season dropdown and asks the server
 * for achievement data. It rebuilds a two-level GTree from AchievementDB rows grouped by
 * AchievementId, once right away and again on each OnSeasonAchievementData event. NodeData on each
 * tree node tells the render callback whether to draw a parent row or a child row, and which rows
 * back it.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
public class SeasonView : UIPanelBase
{
    /// <summary>
    /// Created in OnInitUIMid. OnCreate and every later handler dereference it, so OnInitUIMid has
    /// to run first.
    /// </summary>
    private MidSeasonView _uiMid;

    public override void OnInitUIMid()
    {
        _uiMid = new MidSeasonView(this.view);
    }
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);
        InitPageController(_uiMid.ctPage);
        // The keys must match the ctPage page indexes. OnPageChange uses ctPage.selectedIndex
        // directly as a dictPage key, so a page with no entry throws KeyNotFoundException.
        dictPage.Add(0, new SeasonSubView());
        dictPage.Add(2, new SeasonJieSuanSubView());
        dictPage.Add(3, new SeasonShopSubView());
        dictPage.Add(1, new SeasonMilitaryRankSubView());
        // Each sub-view gets its own index, tab button and page component. Only the military rank
        // page is tied to a function id other than None.
        dictPage[0].Awake(0, _uiMid.tabList.GetChild("tabSeason").asButton, _uiMid.pageSeason, EnumFunctionId.None);
        dictPage[2].Awake(2, _uiMid.tabList.GetChild("tabJiesuan").asButton, _uiMid.pageJieSuan, EnumFunctionId.None);
        dictPage[3].Awake(3, _uiMid.tabList.GetChild("tabShop").asButton, _uiMid.pageShop, EnumFunctionId.None);
        dictPage[1].Awake(1, _uiMid.tabList.GetChild("tabMilitaryRank").asButton, _uiMid.pageMilitaryRank, EnumFunctionId.MilitaryRank);
        _uiMid.btnTip.onClick.Set(OnClickTip);

        // Binds red dots to the military rank tab and the achievement button. OnDestroy removes
        // both bindings through the same component lookups.
        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.tabList.GetChild("tabMilitaryRank").asCom, 40, 45f, 0);

        _uiMid.btnAchieve.onClick.Set(OnClickAchieve);
        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.btnAchieve.asCom, 116);
    }
    public override void OnDestroy()
    {
        // Mirrors the two AddObjectBind calls in OnCreate before the base teardown runs.
        Singleton<RedManager>.Instance.RemoveObjectBind(_uiMid.tabList.GetChild("tabMilitaryRank").asCom);
        Singleton<RedManager>.Instance.RemoveObjectBind(_uiMid.btnAchieve.asCom);
        base.OnDestroy();
    }

    private void OnClickAchieve(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.SeasonMedalView);
    }

    private void OnClickTip()
    {
        // Each page index has its own help id. Any other index shows nothing.
        if (curPageIdx == 0)
        {
            Singleton<ToolManager>.Instance.ShowInterfaceHelpById("Season_Tip1");
        }
        else if (curPageIdx == 2)
        {
            Singleton<ToolManager>.Instance.ShowInterfaceHelpById("Season_Tip2");
        }
        else if (curPageIdx == 3)
        {
            Singleton<ToolManager>.Instance.ShowInterfaceHelpById("Season_Tip3");
        }
        else if (curPageIdx == 1)
        {
            Singleton<ToolManager>.Instance.ShowInterfaceHelpById("MilitaryRank3");
        }
    }

    public override void Show(int pageIdx, object obj = null)
    {
        // Visibility, OnEnable and listener registration happen only on the change from hidden to
        // visible. Calling Show again while open does not add the day-change listener a second
        // time.
        if (view != null)
        {
            if (!visible)
            {
                view.visible = true;
                visible = true;
                OnEnable();
                OnAddUIListener();
            }
            // On a map where IsKFMap is true, every request is redirected to page 1.
            if (pageIdx != 1 && Singleton<MapModel>.Instance.IsKFMap())
            {
                pageIdx = 1;
            }
            OnShow(pageIdx, obj);
        }
        if (dictPage.Count > 0)
        {
            // Tab states are refreshed before the open check. If the requested page's function is
            // closed, the whole panel hides instead of falling back to another page.
            foreach (var key in dictPage)
            {
                key.Value.UpdateTabState();
            }
            if (!dictPage[pageIdx].IsFunOpen())
            {
                Hide();
                return;
            }
            curPageIdx = pageIdx;
            dictPage[pageIdx].Show(0, obj);
            ctPage.SetSelectedIndex(curPageIdx);
        }
        // Reapplies the stored background image urls each time the panel is shown.
        foreach (var kv in dictImgBgs)
        {
            kv.Key.url = kv.Value;
        }
        moneyBar?.OnEnable();
    }

    public override void OnShow(object obj = null)
    {
        // Refreshes the season name and the achievement button, then clears the season remind
        // state.
        UpdateUI();
        UpdateRed();
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }

    public override void OnPageChange(EventContext context)
    {
        int selectPage = ctPage.selectedIndex;
        // On an IsKFMap map, leaving page 1 shows a tip and puts both the controller and the tab
        // list back on page 1, so the two stay in agreement.
        if (selectPage != 1 && Singleton<MapModel>.Instance.IsKFMap())
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("FunOpenUnlock_Close_KuaFu");
            ctPage.selectedIndex = 1;
            _uiMid.tabList.selectedIndex = 1;
            return;
        }
        // A locked page sends the controller back to the current page, and the old page stays
        // shown.
        if (!dictPage[selectPage].IsFunOpen())
        {
            ctPage.SetSelectedIndex(curPageIdx);
            return;
        }
        // The old page is hidden before curPageIdx changes. Doing it after would hide the newly
        // selected page instead.
        dictPage[curPageIdx].Hide();
        curPageIdx = selectPage;
        dictPage[curPageIdx].Show();
    }

    public override void OnHide()
    {
        MonoSingleton<AudioManager>.Instance.PlayWindowOpenOrClose();
    }

    private void UpdateRed()
    {
        // The remind flag is cleared before red type 39 is recomputed, so the recomputed dot sees
        // the cleared state.
        Singleton<SeasonModel>.Instance.SetRemindState(false);
        Singleton<RedManager>.Instance.UpdateRedType(39);
    }
    private void UpdateUI()
    {
        int id = Singleton<SeasonModel>.Instance.GetCurSeason();
        // If the current season has no SeasonDB row, meta is null and the next line throws.
        SeasonMeta meta = Singleton<DaoManager>.Instance.Query(DBName.SeasonDB, id) as SeasonMeta;
        _uiMid.txtSeaonName.text = meta.SeasonName;

        _uiMid.btnAchieve.visible = Singleton<FunOpenManager>.Instance.CheckFunOpen(EnumFunctionId.SeasonAchievement, false);
    }

    private void OnDayChange(object obj = null)
    {
        // Only the visible page gets the daily reset. Other pages refresh when they are shown
        // again.
        dictPage[curPageIdx].OnDayReset();
    }

    public override void OnAddUIListener()
    {
        // Added from Show only when the panel goes from hidden to visible. It is removed here.
        MonoSingleton<UIMgr>.Instance.AddListener(UIEventType.OnDayChange, OnDayChange);
    }

    public override void OnRemoveUIListener()
    {
        MonoSingleton<UIMgr>.Instance.RemoveListener(UIEventType.OnDayChange, OnDayChange);
    }
}

public class SeasonMedalAchieveSubView : UISubViewBase
{
    string parentItemPath = "ui://SeasonMedal/parentItem";
    string childItemPath = "ui://SeasonMedal/childItem";
    /// <summary>
    /// Keyed by AchievementId. Each list keeps AchievementDB query order, and position i in the
    /// list stands for level i + 1.
    /// </summary>
    private Dictionary<int, List<AchievementMeta>> _achieveMetas = new Dictionary<int, List<AchievementMeta>>();
    private List<SeasonMeta> _seasonMetas = new List<SeasonMeta>();
    /// <summary>
    /// Remembered expand state per AchievementId. It survives the tree rebuilds in UpdateUI and is
    /// cleared only when the season changes.
    /// </summary>
    private Dictionary<int, bool> _selectTypes = new Dictionary<int, bool>();
    /// <summary>
    /// The same component can be rendered again for another node, so OnRenderInfoItem overwrites
    /// the entry each time instead of adding a new one.
    /// </summary>
    private Dictionary<GComponent, GTreeNode> _dictTreeItem = new Dictionary<GComponent, GTreeNode>();
    /// <summary>
    /// -1 means no season is selected yet. InitCombox sets it to the last, highest season index.
    /// </summary>
    private int _curSelectedSeasonIdx = -1;
    private MidSeasonMedalAchieveSubView _uiMid;
    private GTree _treeList;
    private GList _listSeasons;

    public override void OnCreate(object obj = null)
    {
        _uiMid = new MidSeasonMedalAchieveSubView(view);
        _treeList = _uiMid.listInfo.asTree;
        _treeList.treeNodeRender = OnRenderInfoItem;
        _treeList.onClickItem.Set(OnClickTreeItem);

        // The season list sits inside the comDown component of btnSeason. Its item data holds the
        // index into _seasonMetas.
        _listSeasons = _uiMid.btnSeason.GetChild("comDown").asCom.GetChild("list").asList;
        _listSeasons.itemRenderer = OnRenderSeasonItem;
        _listSeasons.onClickItem.Set(OnSelectSeason);
        _uiMid.btnTips.onClick.Set(OnClickTips);
        _uiMid.btnGetAll.onClick.Set(OnClickGetAll);
    }

    private void OnClickGetAll(EventContext context)
    {
        // The claim-all request is sent only when the model reports at least one claimable
        // achievement.
        if (!Singleton<SeasonMedalModel>.Instance.HasAchievementRed())
        {
            return;
        }
        Singleton<SeasonMedalModule>.Instance.SendGetAllTaskReward();
    }

    private void OnClickTips(EventContext context)
    {
        Singleton<ToolManager>.Instance.ShowInterfaceHelpById("Achievement_Tips1");
    }

    private void OnClickTreeItem(EventContext context)
    {
        GComponent item = context.data as GComponent;
        if (item == null || !_dictTreeItem.ContainsKey(item))
        {
            return;
        }
        GTreeNode node = _dictTreeItem[item];
        NodeData data = node.data as NodeData;
        // Only parent rows are tracked. The first click stores node.expanded as it stands at that
        // moment. Later clicks flip the stored value, which InitAchieves reads back on the next
        // rebuild.
        if (data != null && data.isParent)
        {
            if (_selectTypes.ContainsKey(data.index))
            {
                if (_selectTypes[data.index])
                {
                    _selectTypes[data.index] = false;
                }
                else
                {
                    _selectTypes[data.index] = true;
                }
            }
            else
            {
                _selectTypes.Add(data.index, node.expanded);
            }
        }
    }

    private void OnRenderSeasonItem(int index, GObject item)
    {
        GObject comItem = item.asButton;
        comItem.text = _seasonMetas[index].SeasonName;
        // OnSelectSeason reads this index back from the clicked button.
        comItem.data = index;
    }

    /// <summary>
    /// 切换赛季
    /// </summary>
    /// <param name="context"></param>
    private void OnSelectSeason(EventContext context)
    {
        GButton button = context.data as GButton;
        int index = (int) button.data;
        // Clicking the season that is already selected does nothing. The check on >= 0 lets the
        // first selection through after the -1 start value.
        if (index == _curSelectedSeasonIdx && _curSelectedSeasonIdx >= 0)
        {
            return;
        }
        _curSelectedSeasonIdx = index;
        // Expand states belong to one season's achievements, so they are dropped on a switch.
        _selectTypes.Clear();
        _uiMid.btnSeason.text = _seasonMetas[index].SeasonName;
        int curSeasonId = _seasonMetas[index].SeasonId;
        int curSeason = Singleton<SeasonModel>.Instance.GetCurSeason();
        // The current season is requested in OnShow. Every other season is requested at most once,
        // as tracked by SeasonMedalModel. UpdateUI then rebuilds at once from the tables, and
        // again when the data event arrives.
        if (!Singleton<SeasonMedalModel>.Instance.IsReqedSeason(_seasonMetas[index].SeasonId) && curSeasonId != curSeason)
        {
            Singleton<SeasonMedalModel>.Instance.AddReqedSeason(_seasonMetas[index].SeasonId);
            ReqInfo((uint)_seasonMetas[index].SeasonId);
        }
        UpdateUI();
    }

    private void OnRenderInfoItem(GTreeNode node, GComponent obj)
    {
        NodeData data = node.data as NodeData;
        if (data == null)
        {
            return;
        }
        // Stores the node data on the component and records which node the component now shows, so
        // that clicks resolve to the right node.
        obj.data = data;
        if (_dictTreeItem.ContainsKey(obj))
        {
            _dictTreeItem[obj] = node;
        }
        else
        {
            _dictTreeItem.Add(obj, node);
        }

        if (data.isParent)
        {
            RenderParentNode(obj, data.index);
        }
        else
        {
            RenderChildNode(obj, data.parentIndex, data.index);
        }
    }

    private void RenderParentNode(GComponent obj, int key)
    {
        // The key always exists and the list is never empty, because InitAchieves creates each
        // list only when it adds a row to it.
        var achieveMetas = _achieveMetas[key];
        var firstMeta = achieveMetas[0];
        var btnTitle = obj.asLabel;
        btnTitle.title = firstMeta.TaskName;
        GTextField txtState = obj.GetChild("txtState").asTextField;
        GTextField txtDes = obj.GetChild("txtDes").asTextField;
        GComponent comLvParent = obj.GetChild("comLvParent").asCom;
        GProgressBar barProgress = obj.GetChild("bar").asProgress;
        GLoader loaderMedal = obj.GetChild("loadMedal").asLoader;
        GLoader loaderFrame = obj.GetChild("loadFrame").asLoader;
        GTextField txtTitleLv = obj.GetChild("txtLv").asTextField;
        loaderMedal.url = Singleton<SeasonMedalModel>.Instance.GetMedalIconUrl(firstMeta.MedalIcon);
        loaderFrame.url = Singleton<SeasonMedalModel>.Instance.GetMedalFrameUrl(firstMeta.MedalFrame);
        uint expirationTime;
        int curLv = Singleton<SeasonMedalModel>.Instance.GetAchievementLevel(firstMeta.AchievementId, out expirationTime);
        // curLv runs from 0 to Count. Because the list index is level - 1, achieveMetas[curLv] is
        // the next level's row. It is clamped at the last row, so with 3 rows and curLv 3 the
        // index becomes 2.
        var curTaskMeta = achieveMetas[Mathf.Min(curLv, achieveMetas.Count - 1)];
        uint curProg = Singleton<SeasonMedalModel>.Instance.GetTaskProgress((uint)firstMeta.AchievementId);
        //完成一项化后，描述显示下一阶段的成就；无显示满级
        if (curLv == 0)
        {
            string prog = "";
            // 0-累计 1-一次性
            if (firstMeta.ProgressType == 0)
            {
                prog = $"  ({curProg}/{curTaskMeta.Step})";
            }
            else
            {
                prog = "  (0/1)";
            }
            txtDes.text = $"{firstMeta.TaskDes}{prog}";
            loaderMedal.grayed = true;
        }
        else
        {
            string prog = "";
            // 0-累计 1-一次性
            if (firstMeta.ProgressType == 0)
            {
                prog = $"  ({curProg}/{curTaskMeta.Step})";
            }
            else
            {
                prog = "  (0/1)";
            }
            txtDes.text = $"{curTaskMeta.TaskDes}{prog}";
            loaderMedal.grayed = false;
        }

        txtTitleLv.text = LanguageManager.Get($"CommonNum_{curLv}");
        AchievementMeta nextCanGetRewardMeta = null;
        // isMax holds once curLv reaches the row count. Only then does the state text show the
        // date from expirationTime.
        bool isMax = curLv >= achieveMetas.Count;
        //获得时间：XXXX年XX月XX日  不显示时分秒
        txtState.text = isMax ?
            LanguageManager.GetFormat("SeasonMedal_2", Singleton<TimeManager>.Instance.ConvertToDateTimeStr(expirationTime, "yyyy-MM-dd")) : LanguageManager.Get("SeasonMedal_1");
        bool anyCanGet = false;
        for (int i = 0; i < achieveMetas.Count; i++)
        {
            GObject comLv;
            // Existing lvNode children are reused and missing ones are created. Surplus nodes are
            // hidden after the loop.
            if (i < comLvParent.numChildren)
            {
                comLv = comLvParent.GetChildAt(i);
            }
            else
            {
                comLv = UIPackage.CreateObject("SeasonMedal", "lvNode").asLabel;
                comLvParent.AddChild(comLv);
            }
            comLv.visible = true;
            comLv.icon = GetAchievementLvIcon(i + 1, curLv, true);
            comLv.asLabel.title = LanguageManager.Get($"CommonNum_{i + 1}");
            // Spreads the nodes evenly and centres each on the end of its segment. With width 300,
            // 3 rows and a node width of 20: i = 0 gives 90 and i = 2 gives 290. The Min keeps a
            // node from starting past the width.
            float posX = (comLvParent.width / achieveMetas.Count) * (i + 1) - comLv.width / 2f;
            posX = Mathf.Min(comLvParent.width, posX);
            comLv.SetXY(posX, 0);
            if (Singleton<SeasonMedalModel>.Instance.HasTaskRed((uint)achieveMetas[i].TaskId))
            {
                anyCanGet = true;
            }
            //进度不管1次性还是累计都只按表格上配的step
            if (achieveMetas[i].Step > curProg && nextCanGetRewardMeta == null)
            {
                nextCanGetRewardMeta = achieveMetas[i];
            }
        }

        if (firstMeta.ProgressType == 0)
        {
            // A cumulative bar runs to the last step. lastStepValue is the threshold of the
            // reached level, and curStepValue is the next threshold, or the maximum when none is
            // left.
            int curMax = achieveMetas[achieveMetas.Count - 1].Step;
            barProgress.max = curMax;
            int lastStepValue = curLv == 0 ? 0 : achieveMetas[curLv - 1].Step;
            int curStepValue = nextCanGetRewardMeta == null ? curMax : nextCanGetRewardMeta.Step;
            barProgress.value = ConvertToVisualValue(curProg, curMax, lastStepValue, curStepValue, achieveMetas.Count, curLv, curLv + 1);
        }
        else
        {
            // A one-off achievement shows reached levels out of the total level count.
            barProgress.max = achieveMetas.Count;
            barProgress.value = curLv;
        }
        Singleton<RedManager>.Instance.SetBtnRedPointState(obj, anyCanGet, 20);

        // Hides the nodes left over from an earlier render of an achievement that had more levels.
        if (comLvParent.numChildren > achieveMetas.Count)
        {
            for (int i = achieveMetas.Count; i < comLvParent.numChildren; i++)
            {
                comLvParent.GetChildAt(i).visible = false;
            }
        }
    }

    /// <summary>
    /// 将实际值转换为吸附到细分节点的视觉进度值
    /// </summary>
    /// <param name="actualValue">实际进度值</param>
    /// <returns>全局视觉进度值</returns>
    public float ConvertToVisualValue(float actualValue, float max, int leftStepValue, int curStepVlue, int nodeCount, int lastIndex, int curIndex)
    {
        // Clamp实际进度值在合法范围内
        actualValue = Mathf.Clamp(actualValue, 0f, max);

        if (leftStepValue == 0)
        {
            return (actualValue / curStepVlue) * (max / nodeCount);
        }

        // Full progress returns max directly, so the bar ends exactly at the last node.
        if (actualValue == max)
        {
            return max;
        }
        // 计算inner范围的进度比例
        float t = (actualValue - leftStepValue) / (curStepVlue - leftStepValue); // Lerp参考
        // inner范围的视觉进度
        float start = lastIndex * (max / nodeCount);
        float end = curIndex * (max / nodeCount);
        return Mathf.Lerp(start, end, t);
    }
    /// <param name="lv"></param>
    /// <param name="curLv"></param>
    /// <param name="isParent">true->父级等级，false->子级等级</param>
    /// <returns></returns>
    private string GetAchievementLvIcon(int lv, int curLv, bool isParent)
    {
        if (isParent)
        {
            // A level is drawn as reached when at least one level is done and lv is at or below
            // curLv. Parent and child rows use different sprites.
            return curLv >= 1 && lv <= curLv ? "ui://SeasonMedal/001_0" : "ui://SeasonMedal/000";
        }
        else
        {
            return curLv >= 1 && lv <= curLv ? "ui://SeasonMedal/00" : "ui://SeasonMedal/01_0";
        }
    }

    private void RenderChildNode(GComponent obj, int key, int index)
    {
        // Here index is the row's position inside its AchievementId group, so it also stands for
        // level index + 1.
        var meta = _achieveMetas[key][index];
        obj.asLabel.title = meta.TaskDes;
        GLoader loadLv = obj.GetChild("loadLv").asLoader;
        GObject txtState = obj.GetChild("txtState").asTextField;
        GProgressBar barProgress = obj.GetChild("bar").asProgress;
        GList listReward = obj.GetChild("listReward").asList;
        GTextField txtProg = obj.GetChild("txtProg").asTextField;
        GButton btnGo = obj.GetChild("btnGo").asButton;
        GTextField txtTitleLv = obj.GetChild("txtLv").asTextField;
        // Set replaces the previous handler, so a reused component does not stack handlers. The
        // lambda captures this row's meta.
        btnGo.onClick.Set(() =>
        {
            //跳转
            if (meta.JumpId > 0)
            {
                Singleton<InterfaceJumpManager>.Instance.JumpInterface(meta.JumpId);
            }
        });
        uint expirationTime;
        int curLv = Singleton<SeasonMedalModel>.Instance.GetAchievementLevel(meta.AchievementId, out expirationTime);
        // Progress is read by AchievementId, so every level of one achievement shares the same
        // value, each measured against its own Step.
        uint curProg = Singleton<SeasonMedalModel>.Instance.GetTaskProgress((uint)meta.AchievementId);
        loadLv.url = GetAchievementLvIcon(index + 1, curLv, false);
        txtTitleLv.text = LanguageManager.Get($"CommonNum_{index + 1}");
        AchievementTaskData taskData = Singleton<SeasonMedalModel>.Instance.GetTaskData((uint)meta.TaskId);
        // Both Finished and Rewarded count as done. Missing task data counts as not done.
        bool finished = taskData != null
            && (taskData.State == AchievementTaskState.Finished
            || taskData.State == AchievementTaskState.Rewarded);

        btnGo.visible = meta.JumpId > 0 && !finished;
        if (meta.ProgressType == 0)
        {
            //累计
            barProgress.max = meta.Step;
            barProgress.value = curProg;
            txtProg.text = $"{barProgress.value}/{meta.Step}";
        }
        else
        {
            //1次性
            barProgress.max = 1;
            barProgress.value = finished ? 1 : 0;
            txtProg.text = $"{barProgress.value}/{1}";
        }

        txtState.text = !finished ?
            LanguageManager.Get("SeasonMedal_1") : LanguageManager.GetFormat("SeasonMedal_2", Singleton<TimeManager>.Instance.ConvertToDateTimeStr(taskData.FinishTime, "yyyy-MM-dd"));
        // The state text and the go button never show together.
        txtState.visible = !btnGo.visible;
        listReward.itemRenderer = (indexR, objR) =>
        {
            CommonItemCom comItem = objR.asCom.GetChild("comItem") as CommonItemCom;
            comItem.SetData(meta.Reward[indexR], true, false);
            Controller ctGet = objR.asCom.GetController("ctGet");
            // The state is read once per reward item render. A click claims the reward only while
            // that captured state is Finished; otherwise it shows the item tip.
            var state = Singleton<SeasonMedalModel>.Instance.GetTaskState((uint)meta.TaskId);
            ctGet.selectedIndex = state == AchievementTaskState.Rewarded ? 1 : 0;

            objR.onClick.Set(() =>
            {
                if (state != AchievementTaskState.Finished)
                {
                    Singleton<ToolManager>.Instance.ShowItemTip(meta.Reward[indexR].itemId);
                    return;
                }
                //领取奖励 发送协议
                Singleton<SeasonMedalModule>.Instance.SendGetTaskReward((uint)meta.TaskId);
            });


        };
        // Setting numItems renders every reward item through the renderer set above.
        listReward.numItems = meta.Reward.Count;

        bool anyCanGet = Singleton<SeasonMedalModel>.Instance.HasTaskRed((uint)meta.TaskId);
        Singleton<RedManager>.Instance.SetBtnRedPointState(obj, anyCanGet, 27f, -5);
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        // Asks for the current season's data, then fills the dropdown. The dropdown must be filled
        // first, because UpdateUI reads _seasonMetas at the list's selected index.
        ReqInfo((uint)Singleton<SeasonModel>.Instance.GetCurSeason());

        InitCombox();

        UpdateUI();
    }

    private void ReqInfo(uint seasonId)
    {
        Singleton<SeasonMedalModule>.Instance.SendGetAchievementData(seasonId);
    }

    private void ClearTree()
    {
        // Empties each top-level node, then removes all the top-level nodes.
        for (int i = 0; i < _treeList.rootNode.numChildren; i++)
        {
            GTreeNode node = _treeList.rootNode.GetChildAt(i);
            node.RemoveChildren(0, node.numChildren - 1);
        }
        _treeList.rootNode.RemoveChildren(0, _treeList.rootNode.numChildren - 1);
    }

    /// <summary>
    /// Takes an object parameter so it can serve as the OnSeasonAchievementData listener. The
    /// claim-all button is shown only when something is claimable.
    /// </summary>
    void UpdateUI(object obj = null)
    {
        ClearTree();
        InitAchieves();

        bool haveReward = Singleton<SeasonMedalModel>.Instance.HasAchievementRed();
        Singleton<RedManager>.Instance.SetBtnRedPointState(_uiMid.btnGetAll, haveReward, 20);
        _uiMid.btnGetAll.visible = haveReward;
    }

    private void InitAchieves()
    {
        var dao = Singleton<DaoManager>.Instance.GetDao(DBName.AchievementDB) as AchievementDao;
        // The selected list index picks the season whose AchievementDB rows are loaded.
        int seasonId = _seasonMetas[_listSeasons.selectedIndex].SeasonId;
        var allMeta = dao.QueryBySeasonId(seasonId);
        if (allMeta == null)
        {
            return;
        }
        long totalAchieveCount = 0;
        long curAchieveCount = 0;
        _achieveMetas.Clear();
        for (int i = 0; i < allMeta.Count; i++)
        {
            var achieveMeta = allMeta[i];
            bool isRewarded = Singleton<SeasonMedalModel>.Instance.GetTaskState( (uint) achieveMeta.TaskId) == AchievementTaskState.Rewarded;
            if (achieveMeta.Reward != null && achieveMeta.Reward.Count > 0)
            {
                for (int j = 0; j < achieveMeta.Reward.Count; j++)
                {
                    ItemInfo info = achieveMeta.Reward[j];
                    // Only reward entries with itemId 47 are counted. The total adds them from
                    // every row, and the current count adds them only from rewarded tasks.
                    if (info.itemId == 47)
                    {
                        totalAchieveCount += info.itemCount;
                        if (isRewarded)
                        {
                            curAchieveCount += info.itemCount;
                        }
                    }
                }
            }
            // Groups rows by AchievementId in query order, and that order becomes the level order
            // inside each group.
            if (!_achieveMetas.ContainsKey(achieveMeta.AchievementId))
            {
                _achieveMetas.Add(achieveMeta.AchievementId, new List<AchievementMeta>());
            }
            _achieveMetas[achieveMeta.AchievementId].Add(achieveMeta);
        }

        foreach (var kv in _achieveMetas)
        {
            GTreeNode rootNode = new GTreeNode(true, parentItemPath);
            var metas = kv.Value;
            rootNode.data = new NodeData() { isParent = true, index = kv.Key };
            _treeList.rootNode.AddChild(rootNode);
            // Only a stored true reopens a group, so a group with no stored state is built with
            // the GTreeNode default expand state.
            if (_selectTypes.TryGetValue(kv.Key, out bool isExpand) && isExpand)
            {
                rootNode.expanded = true;
            }
            for (int i = 0; i < metas.Count; i++)
            {
                GTreeNode childNode = new GTreeNode(false, childItemPath);
                childNode.data = new NodeData() { isParent = false, index = i, parentIndex = kv.Key };
                rootNode.AddChild(childNode);
            }
        }
        // Fills the summary label and the total bar from the itemId 47 sums.
        _uiMid.txtAchieve.text = LanguageManager.GetFormat("SeasonMedal_3", curAchieveCount, totalAchieveCount);
        _uiMid.barTotal.max = totalAchieveCount;
        _uiMid.barTotal.value = curAchieveCount;
    }

    void InitCombox()
    {
        // The SeasonId of the first AchievementDB row is the lowest season offered.
        var firstAchieveMeta = Singleton<DaoManager>.Instance.QueryAll(DBName.AchievementDB)[0] as AchievementMeta;
        int firstSeasonId = firstAchieveMeta.SeasonId;
        _seasonMetas.Clear();
        var allMetas = Singleton<DaoManager>.Instance.QueryAll(DBName.SeasonDB);
        SeasonMeta curSeasonMeta = null;
        int curSeason = Singleton<SeasonModel>.Instance.GetCurSeason();
        // Walks the SeasonDB rows from last to first. It keeps seasons between that lowest id and
        // the current one, and stops once 10 are kept.
        for (int i = allMetas.Count - 1; i >= 0; i--)
        {
            var meta = allMetas[i] as SeasonMeta;
            if (meta.SeasonId >= firstSeasonId && meta.SeasonId <= curSeason)
            {
                if (_seasonMetas.Count >= 10)
                {
                    break;
                }

                if (meta.SeasonId == curSeason)
                {
                    curSeasonMeta = meta;
                }
                _seasonMetas.Add(meta);
            }
        }
        // Sorting ascending puts the highest kept id last, which is the index selected below.
        _seasonMetas.Sort((a, b) => a.SeasonId.CompareTo(b.SeasonId));
        _listSeasons.numItems = _seasonMetas.Count;
        _listSeasons.selectedIndex = _seasonMetas.Count - 1;
        _curSelectedSeasonIdx = _seasonMetas.Count - 1;
        // If the current season was not among the kept rows, curSeasonMeta stays null and this
        // line throws.
        _uiMid.btnSeason.text = curSeasonMeta.SeasonName;
    }

    public override void OnAddUIListener()
    {
        // Every achievement data event rebuilds the whole tree and the totals.
        AddListener(UIEventType.OnSeasonAchievementData, UpdateUI);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.OnSeasonAchievementData, UpdateUI);
    }
}

/// <summary>
/// Tree node payload. A parent row puts its AchievementId in index. A child row puts its position
/// within the group in index and the AchievementId in parentIndex.
/// </summary>
class NodeData
{
    public bool isParent;
    public int index;
    public int parentIndex;
}
