/*
 * Shows the season battle pass screen. It has a virtual reward list with one row per level, an
 * experience bar, the pro pass showcase, the season times, and buttons for tasks, buying
 * experience, claiming everything and buying the pro pass. RefreshPage pulls everything from
 * BattlePassModel and the pass reward tables into a level-keyed cache. The row renderer, the bar
 * and the list length all read that cache, and RefreshPage runs again on every BattlePassRefresh
 * event. Rows whose level is still locked schedule a delayed pass. That pass finds the furthest
 * row currently on screen and shows the staged reward for the level mapped from it.
 */
using System.Collections.Generic;
using FairyGUI;

public class BattlePassView : UIPanelBase
{
    // UI元素
    private MidBattlePassView _uiMid;

    // 通行证控制器数据
    private PassControlMeta _battlePassMeta;

    // 时间数据
    private PassTimeData _mPassTime;

    // 奖励配置缓存
    // KEY -> 等级，VALUE -> 对应奖励配置
    private Dictionary<int, PassRewardMeta> _rewardCfgDicts = new Dictionary<int, PassRewardMeta>();

    // 阶段展示
    private Dictionary<int, int> _phasedDisplayMap = new Dictionary<int, int>();

    // 控制器缓存
    private CommonItemCom showItem_2;
    private CommonItemCom showItem_3;
    private CommonItemCom showItem_4;

    // 奖励数据缓存
    private List<PassRewardMeta> _rewardCfgs = new List<PassRewardMeta>();
    /// <summary>
    /// Starts at 1 and is overwritten by every RefreshPage. The old and new values are compared
    /// there to decide whether the staged reward preview is redrawn immediately.
    /// </summary>
    private int _nowLevel = 1;
    private int _nowExp;

    // 更新阶段
    private Timer _updataPhasedDisplayHandel;

    public override void OnInitUIMid()
    {
        _uiMid = new MidBattlePassView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitBtnClose(_uiMid.btnClose);
        InitMaskLayer();

        // 添加按钮监听
        _uiMid.btnTask.onClick.Set(OnBtnTaskClick);
        _uiMid.btnExp.onClick.Set(OnBtnExpClick);
        _uiMid.btnClaim.onClick.Set(OnBtnClaimClick);
        _uiMid.btnBuyPass.onClick.Set(OnBtnBuyPassClick);

        //加载奖励组件
        _uiMid.rewardList.SetVirtual();
        // The list is virtual, so this renderer runs only for rows being shown, and row objects
        // are reused for other levels as the list scrolls.
        _uiMid.rewardList.itemRenderer = OnRewardListRender;

        // 初始化控制器
        showItem_2 = _uiMid.showItem_2 as CommonItemCom;
        showItem_3 = _uiMid.showItem_3 as CommonItemCom;
        showItem_4 = _uiMid.showItem_4 as CommonItemCom;
        showItem_2.AddClickShowTip();
        showItem_3.AddClickShowTip();
        showItem_4.AddClickShowTip();

        // InitBtnCost sets _battlePassMeta before the first RefreshPage runs.
        InitBtnCost();
        // Each bind made here is paired with a RemoveObjectBind in OnDestroy. A button bound here
        // without a matching removal would keep its bind after the panel is destroyed.
        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.btnTask, new HashSet<int> { 25, 26 }, 0, 0);
        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.btnExp, 28, 0, 0);
        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.btnClaim, 27, 0, 0);
    }

    public override void OnDestroy()
    {
        Singleton<RedManager>.Instance.RemoveObjectBind(_uiMid.btnTask);
        Singleton<RedManager>.Instance.RemoveObjectBind(_uiMid.btnExp);
        Singleton<RedManager>.Instance.RemoveObjectBind(_uiMid.btnClaim);
        base.OnDestroy();
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        RefreshPage();//刷新界面数据
        // Row index is level minus one, so level 12 scrolls to row 11. The false argument jumps
        // there without animating.
        _uiMid.rewardList.ScrollToView(_nowLevel - 1, false);
    }

    public override void OnHide()
    {
        base.OnHide();
        // The handle is nulled as well as stopped because UpdataPhasedDisplayOnItemRenderer only
        // schedules a new run while the handle is null.
        _updataPhasedDisplayHandel?.Stop();
        _updataPhasedDisplayHandel = null;
    }

    #region 基本框架接口

    public override void OnAddUIListener()
    {
        // RefreshPage ignores the event payload and rebuilds the whole page.
        AddListener(UIEventType.BattlePassRefresh, RefreshPage);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.BattlePassRefresh, RefreshPage);
    }

    #endregion

    #region 奖励render
    //动态数据加载时调用
    private void OnRewardListRender(int index, GObject item)
    {
        var row = item as GComponent;
        // The row index is stored on the row so OnUpdataPhasedDisplayOnItemRenderer can later find
        // the furthest rendered row.
        row.data = index;
        // Row 0 shows level 1, row 9 shows level 10.
        var level = index + 1;
        // Levels missing from the cache leave the reused row exactly as it was last drawn.
        if(!_rewardCfgDicts.ContainsKey(level))
        {
            return;
        }
        PassRewardMeta rewardCfg = _rewardCfgDicts[level];
        // A status above zero is treated as already claimed by the branches below.
        var simpleReaward = Singleton<BattlePassModel>.Instance.GetSeasonNormalRewardStatus(level);
        var proReaward = Singleton<BattlePassModel>.Instance.GetSeasonProRewardStatus(level);
        var nowPassLevel = Singleton<BattlePassModel>.Instance.GetSeasonNowPassLevel();

        var reward1 = row.GetChild("reward1").asCom;
        var reward2 = row.GetChild("reward2").asCom;
        var reward3 = row.GetChild("reward3").asCom;
        var simpleItem = reward1 as CommonItemCom;
        var proItem1 = reward2 as CommonItemCom;
        var proItem2 = reward3 as CommonItemCom;

        var textLevel = row.GetChild("textLevelNum").asTextField;
        var cCount = row.GetController("cProRewardNum");
        var cSimpleState = row.GetController("cSimpleRewaredStatus");
        var cProState = row.GetController("cProRewaredStatus");

        var simpleReward = rewardCfg.OrdinaryRewards.Count > 0 ? rewardCfg.OrdinaryRewards[0] : null;
        var proReward1 = rewardCfg.AdvancedRewards.Count > 0 ? rewardCfg.AdvancedRewards[0] : null;
        var proReward2 = rewardCfg.AdvancedRewards.Count > 1 ? rewardCfg.AdvancedRewards[1] : null;

        textLevel.SetVar("level", rewardCfg.Level.ToString()).FlushVars();
        simpleItem.SetData(simpleReward);
        proItem1.SetData(proReward1);
        // cCount index 0 shows one pro reward slot and index 1 shows two. The second slot is
        // filled only when a second advanced reward exists.
        if (proReward2 == null)
        {
            cCount.selectedIndex = 0;
        }
        else
        {
            cCount.selectedIndex = 1;
            proItem2.SetData(proReward2);
        }
        //初始奖励1
        simpleItem.onClick.Clear();
        // onClick was cleared first because reused rows would otherwise keep firing handlers for
        // levels they showed earlier. The three states are: claimed (2) shows a tip; reached but
        // unclaimed (1) sends a claim request with type 1; not yet reached (0) shows a tip and
        // asks for the preview refresh.
        if (simpleReaward > 0)
        {
            //已领取
            cSimpleState.selectedIndex = 2;
            simpleItem.onClick.Add(() =>
            {
                Singleton<ToolManager>.Instance.ShowItemTip(simpleReward.itemId);
            });
        }
        else if (level <= nowPassLevel)
        {
            ///未领取
            cSimpleState.selectedIndex = 1;
            simpleItem.onClick.Add(() =>
            {
                Singleton<BattlePassModule>.Instance.SendGetPassRewardReq(level, 1);
            });
        }
        else
        {
            ///未解锁
            cSimpleState.selectedIndex = 0;
            simpleItem.onClick.Add(() =>
            {
                Singleton<ToolManager>.Instance.ShowItemTip(simpleReward.itemId);
            });
            // Many locked rows can call this in one render pass; only the first call schedules a
            // run.
            UpdataPhasedDisplayOnItemRenderer();
        }
        // The slot is hidden when there is no ordinary reward or its item id is 0. Its controller
        // state and click handler are still set above.
        reward1.visible = simpleReward != null && simpleReward.itemId != 0;
        //高级奖励
        if (proReaward > 0)
        {
            //已领取
            cProState.selectedIndex = 2;
        }
        else if (level <= nowPassLevel)
        {
            //未领取
            if (Singleton<BattlePassModel>.Instance.IsSeasonProBattlePass())
            {
                // A reached level is claimable only with the pro pass. Without it the state stays
                // 0, the same as a locked level.
                cProState.selectedIndex = 1;
            }
            else
            {
                cProState.selectedIndex = 0;
            }
        }
        else
        {
            ///未解锁
            cProState.selectedIndex = 0;
        }
        //高级奖励
        proItem1.onClick.Clear();
        // Cleared for the same row reuse reason as the ordinary slot.
        proItem2.onClick.Clear();
        // Click behaviour follows the controller state set above: states 0 and 2 show item tips,
        // and state 1 sends a claim with type 2 from either pro slot.
        if (cProState.selectedIndex == 0 || cProState.selectedIndex == 2)
        {
            //未解锁 显示详情
            proItem1.onClick.Add(() =>
            {
                Singleton<ToolManager>.Instance.ShowItemTip(proReward1.itemId);
            });
            if (proReward2 != null)
            {
                proItem2.onClick.Add(() =>
                {
                    Singleton<ToolManager>.Instance.ShowItemTip(proReward2.itemId);
                });

            }
        }
        else if (cProState.selectedIndex == 1)
        {
            //解锁并且未领取 领取
            proItem1.onClick.Add(() =>
            {
                //领取高级
                Singleton<BattlePassModule>.Instance.SendGetPassRewardReq(level, 2);

            });
            // Both pro slots send the same request for this level.
            proItem2.onClick.Add(() =>
            {
                //领取高级
                Singleton<BattlePassModule>.Instance.SendGetPassRewardReq(level, 2);
            });
        }

    }

    #endregion

    #region UI事件
    //购买战令点击
    private void OnBtnBuyPassClick(EventContext context)
    {
        // Once the season end time is earlier than server time, only a tip is shown. The task and
        // experience buttons use the same guard.
        if (_mPassTime.endTime < Singleton<TimeManager>.Instance.ServerTimeSecInt)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("BattlePassUI_1"));
            return;
        }
        OnBtnBuyNormalClickCall();
    }

    //仅购买战令点击
    private void OnBtnBuyNormalClickCall()
    {
        var tempDic = (Singleton<DaoManager>.Instance.GetDao(DBName.RechargeDB) as RechargeDao).GetDataByTypeDict(EnumProductType.BattlePass);
        // The second RechargeId entry picks the product among the BattlePass recharge records.
        // InitBtnCost reads the same entry for the price label.
        int cfgId = _battlePassMeta.RechargeId[1];
        var tempCfg = tempDic[cfgId];
        if (tempCfg != null)
        {
            Singleton<ToolManager>.Instance.Recharge(tempCfg);
        }
    }

    // 初始化按钮显示
    private void InitBtnCost()
    {
        _battlePassMeta = Singleton<BattlePassModel>.Instance.GetSeasonNowPassConfig();
        var tempDic = (Singleton<DaoManager>.Instance.GetDao(DBName.RechargeDB) as RechargeDao).GetDataByTypeDict(EnumProductType.BattlePass);
        int cfgId = _battlePassMeta.RechargeId[1];
        var tempCfg = tempDic[cfgId];

        GTextField btnBuyPassTitle = _uiMid.btnBuyPass.GetChild("title").asTextField;
        // The label is the money symbol followed by RmbNum, and buyTips gets RmbNum times ten. For
        // example, an RmbNum of 30 gives a count of "300".
        btnBuyPassTitle.text = string.Format("{0}{1}", GlobalVar.MONEY_SYMBOL, tempCfg.RmbNum);
        _uiMid.buyTips.SetVar("count", (tempCfg.RmbNum * 10).ToString()).FlushVars();
    }

    // 一键领取按钮
    private void OnBtnClaimClick(EventContext context)
    {
        var level = Singleton<BattlePassModel>.Instance.GetSeasonNowPassLevel();
        // Claim-all sends the current pass level with type 3.
        Singleton<BattlePassModule>.Instance.SendGetPassRewardReq(level, 3);
    }

    //购买经验按钮
    private void OnBtnExpClick(EventContext context)
    {
        if (_mPassTime.endTime < Singleton<TimeManager>.Instance.ServerTimeSecInt)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("BattlePassUI_1"));
            return;
        }
        var passTimeData = Singleton<BattlePassModel>.Instance.GetSeasonNowPassTime();
        PassRewardDao rewardDao = Singleton<DaoManager>.Instance.GetDao(DBName.PassRewardDB) as PassRewardDao;
        List<PassRewardMeta> rewardAllCfg = rewardDao.QueryPassRewardByActId(Constant.EnumBattlePass.Season, _battlePassMeta.ID);
        var nowLevel = Singleton<BattlePassModel>.Instance.GetSeasonNowPassLevel();
        var nowExp = Singleton<BattlePassModel>.Instance.GetSeasonNowPassExp();
        // When current experience reaches the Exp of the last returned entry, the player is at max
        // level. A tip is shown instead of opening LevelBuyView.
        if (rewardAllCfg[rewardAllCfg.Count - 1].Exp <= nowExp)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("BattlePassBuyUI_1"));
            return;
        }
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.LevelBuyView);
    }

    //点击任务按钮
    private void OnBtnTaskClick(EventContext context)
    {
        if (_mPassTime.endTime < Singleton<TimeManager>.Instance.ServerTimeSecInt)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("BattlePassUI_1"));
            return;
        }
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.BattlePassMissionView);
    }

    #endregion

    #region 数据刷新
    private void RefreshPage(object obj = null)
    {
        // When the function is closed, the panel hides before reading any model data.
        if (!Singleton<BattlePassModel>.Instance.IsSeasonBattlePassFuncOpen())
        {
            Hide();
            return;
        };
        // Both caches are cleared because this runs on every refresh event and would otherwise mix
        // stale rows with new ones.
        _rewardCfgDicts.Clear();
        _rewardCfgs.Clear();
        var backUpNowLevel = _nowLevel;
        // 准备数据
        // 当前通行证控制器信息
        _battlePassMeta = Singleton<BattlePassModel>.Instance.GetSeasonNowPassConfig();
        // 通行证天数据
        _mPassTime = Singleton<BattlePassModel>.Instance.GetSeasonNowPassTime();

        //等级
        _nowLevel = Singleton<BattlePassModel>.Instance.GetSeasonNowPassLevel();
        //经验
        _nowExp = Singleton<BattlePassModel>.Instance.GetSeasonNowPassExp();

        // A missing config or an end time of 0 also hides the panel, before any table lookup uses
        // them.
        if (_battlePassMeta == null || _mPassTime.endTime == 0)
        {
            // 异常表现
            Hide();
            return;
        }

        var id = PassControlDao.ConvertId(Constant.EnumBattlePass.Season, _battlePassMeta.ID);
        // The field is replaced with the DAO's map for the converted id, not copied entry by
        // entry.
        _phasedDisplayMap = (Singleton<DaoManager>.Instance.GetDao(DBName.PassRewardDB) as PassRewardDao).phasedDisplayMap[id];

        //根据控制器的ID获取所有奖励
        //所有通行证任务
        List<PassRewardMeta> tempTask = (Singleton<DaoManager>.Instance.GetDao(DBName.PassRewardDB) as PassRewardDao).QueryAllBattlePassMeta(Constant.EnumBattlePass.Season);
        // The query returns entries for every season pass config. They are narrowed to the current
        // one below.
        for (int j = 0; j < tempTask.Count; j++)
        {
            _rewardCfgs.Add(tempTask[j]);
        }

        // 缓存通行证任务配置
        for (int i = 0; i < _rewardCfgs.Count; i++)
        {
            // Only entries of the current pass are kept, keyed by Level. Dictionary.Add throws if
            // two entries share a level.
            if (_rewardCfgs[i].ActivityId == _battlePassMeta.ID)
            {
                _rewardCfgDicts.Add(_rewardCfgs[i].Level, _rewardCfgs[i]);
            }
        }

        //刷新经验条
        UpdataExpBar();
        //刷新高级显示
        UpdataAdvancedDisplay();
        //刷新活动时间
        UpdataActivityTime();
        // The preview is only redrawn here when the level changed. Because _nowLevel starts at 1,
        // a level 1 player opening the page relies on the row renderer path instead.
        if(backUpNowLevel != _nowLevel)
        {
            UpdataPhasedDisplay(GetPhasedDisplayLevel(_nowLevel));
        }
    }

    //刷新进度
    //1级>>>>默认显示 level 2->>>>2-1
    //满级>>>>显示 level max->>>max-1
    public void UpdataExpBar()
    {

        // For a mid-level player, the bar spans from this level's Exp to the next level's. At
        // level 3, with level 3 Exp 200, level 4 Exp 350 and current experience 260, max is 150
        // and value is 60.
        if (_nowLevel + 1 > _rewardCfgDicts.Count)
        {

            // At or past the last level, max and value are equal, so the bar shows full. The keys
            // read are Count-1 and Count-2.
            var nowExp = _rewardCfgDicts[_rewardCfgDicts.Count - 1].Exp;
            var lastExp = _rewardCfgDicts[_rewardCfgDicts.Count - 2].Exp;

            _uiMid.battlePassBar.max = nowExp - lastExp;
            _uiMid.battlePassBar.value = nowExp - lastExp;
        }
        else
        {
            var nextExp = _rewardCfgDicts[_nowLevel + 1].Exp;
            // Level 0 uses 0 as the base, so experience counts from zero.
            var lastExp = _nowLevel <= 0 ? 0 : _rewardCfgDicts[_nowLevel].Exp;
            var needExp = nextExp - lastExp;
            _uiMid.battlePassBar.max = needExp;
            _uiMid.battlePassBar.value = _nowExp - lastExp;
        }
    }


    //刷新高战令展示
    public void UpdataAdvancedDisplay()
    {
        // Only the first AdvancedDisplay entry is shown. onClick.Set replaces the previous
        // handler, so repeated refreshes do not stack tips.
        var advanceItem = _battlePassMeta.AdvancedDisplay[0];
        _uiMid.showItem_1.url = Singleton<ToolManager>.Instance.GetItemIconById(advanceItem.itemId);
        _uiMid.showItem_1.onClick.Set(() =>
        {
            Singleton<ToolManager>.Instance.ShowItemTip(advanceItem.itemId);
        });
        // The tip shows the number of cached levels.
        _uiMid.textTips.SetVar("level", _rewardCfgDicts.Count.ToString()).FlushVars();
    }
    //刷新活动提示
    public void UpdataActivityTime()
    {
        _uiMid.textBattlePassLevel.text = _nowLevel.ToString();
        //时间显示
        string start = Singleton<TimeManager>.Instance.ConvertToDateTimeStr(_mPassTime.startTime);
        string end = Singleton<TimeManager>.Instance.ConvertToDateTimeStr(_mPassTime.endTime);
        string getEndTime = Singleton<TimeManager>.Instance.ConvertToDateTimeStr(_mPassTime.getEndTime);
        _uiMid.textActTime.SetVar("time1", start).SetVar("time2", end).FlushVars();
        _uiMid.textGetRewardTime.SetVar("time1", start).SetVar("time2", getEndTime).FlushVars();

        // Setting numItems re-renders the rows, so it must run after the level cache is filled.
        _uiMid.rewardList.numItems = _rewardCfgDicts.Count;
        // The buy button and lock overlay disappear once the pro pass is owned.
        _uiMid.btnBuyPass.visible = !Singleton<BattlePassModel>.Instance.IsSeasonProBattlePass();
        _uiMid.buyPassLock.visible = !Singleton<BattlePassModel>.Instance.IsSeasonProBattlePass();
    }

    //获得奖励阶段显示等级
    public int GetPhasedDisplayLevel(int level)
    {
        // A level absent from the map makes the Dictionary indexer throw KeyNotFoundException.
        return _phasedDisplayMap[level];
    }

    //更新周期性领取图标显示
    public void UpdataPhasedDisplay(int nowShowLevel)
    {
        // When the mapped level has no cached config, the preview slots are hidden and nothing
        // else is updated.
        if (!_rewardCfgDicts.ContainsKey(nowShowLevel))
        {
            showItem_2.visible = false;
            showItem_3.visible = false;
            return;
        }
        PassRewardMeta nowShowReward = _rewardCfgDicts[nowShowLevel];
        _uiMid.textShowReward.SetVar("level", nowShowLevel.ToString()).FlushVars();
        var simpleReward = nowShowReward.OrdinaryRewards.Count > 0 ? nowShowReward.OrdinaryRewards[0] : null;
        var proReward1 = nowShowReward.AdvancedRewards.Count > 0 ? nowShowReward.AdvancedRewards[0] : null;
        var proReward2 = nowShowReward.AdvancedRewards.Count > 1 ? nowShowReward.AdvancedRewards[1] : null;
        showItem_2.SetData(simpleReward);
        // Each slot is visible only when its reward exists, so a level with a single advanced
        // reward hides showItem_4.
        showItem_2.visible = simpleReward != null;
        showItem_3.SetData(proReward1);
        showItem_3.visible = proReward1 != null;
        showItem_4.SetData(proReward2);
        showItem_4.visible = proReward2 != null;
    }

    public void UpdataPhasedDisplayOnItemRenderer()
    {
        // Only one run is pending at a time; later calls are ignored until it fires.
        if(_updataPhasedDisplayHandel == null)
        {
            // The run is delayed by three frames instead of happening inside the render callback.
            _updataPhasedDisplayHandel = Singleton<TimeManager>.Instance.DelayDoByFrame(3, OnUpdataPhasedDisplayOnItemRenderer);
        }
    }

    private void OnUpdataPhasedDisplayOnItemRenderer()
    {
        // The handle is cleared first so renders after this run can schedule again.
        _updataPhasedDisplayHandel = null;
        var childs = _uiMid.rewardList.GetChildren();
        int maxNormalLv = 0;
        for (int i = 0; i < childs.Length; i++)
        {
            // data holds the index set in OnRewardListRender, not the level.
            var index = (int)childs[i].data;
            if (index > maxNormalLv)
                maxNormalLv = index;
        }
        // If rows 4 to 9 are on screen, the highest index is 9, so level 10 is looked up in the
        // staged display map.
        UpdataPhasedDisplay(GetPhasedDisplayLevel(maxNormalLv + 1));
    }
    #endregion

}
