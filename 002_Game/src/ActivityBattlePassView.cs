/*
 * Draws the activity battle pass main panel: a level-by-level reward list with ordinary and
 * advanced slots, an experience bar, activity time ranges, a buy-pass button, and a preview of a
 * milestone reward. RefreshPage pulls level, exp, config and time data from BattlePassModel,
 * builds a level-to-reward dictionary for the current activity, and updates the bar, texts and
 * list size. OnRewardListRender then draws each row from that dictionary. The milestone preview
 * comes from a per-activity map in PassRewardDao. It updates when the level changes, and also
 * after rendering, through a timer delayed by three frames that shows the entry for the highest
 * row on screen. Claims, the task view and the level purchase view are all started from here.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using FairyGUI;
using Game;
using Newtonsoft.Json.Linq;
using UnityEngine;
using NetCmd;

public class ActivityBattlePassView : UIPanelBase
{
    private MidActivityBattlePassView _uiMid;

    /// <summary>
    /// Reward rows of the current activity pass config, keyed by Level; list index i draws level i
    /// + 1.
    /// </summary>
    private Dictionary<int, PassRewardMeta> _rewardCfgDicts = new Dictionary<int, PassRewardMeta>();
    /// <summary>
    /// Maps a level to the level whose reward the preview area should show; filled from
    /// PassRewardDao.phasedDisplayMap for the current activity.
    /// </summary>
    private Dictionary<int, int> _phasedDisplayMap = new Dictionary<int, int>();
    private List<PassRewardMeta> _rewardCfgs = new List<PassRewardMeta>();
    private PassControlMeta _battlePassMeta;

    private int _nowExp;
    /// <summary>
    /// Starts at 1 so the first RefreshPage can compare the old level against the model's level.
    /// </summary>
    private int _nowLevel = 1;

    private PassTimeData _mPassTime;

    private CommonItemCom showItem_2;
    private CommonItemCom showItem_3;
    private CommonItemCom showItem_4;

    /// <summary>
    /// Non-null while a deferred preview update is pending; this stops repeated row renders from
    /// scheduling more than one.
    /// </summary>
    private Timer _updataPhasedDisplayHandel;

    public override void OnInitUIMid()
    {
        _uiMid = new MidActivityBattlePassView(view);
    }

    public override void OnCreate(object obj = null)
    {
        InitBtnClose(_uiMid.btnClose);
        InitMaskLayer();
        _uiMid.btnTask.onClick.Set(OnBtnTaskClick);
        _uiMid.btnExp.onClick.Set(OnBtnExpClick);
        _uiMid.btnClaim.onClick.Set(OnBtnClaimClick);
        _uiMid.btnBuyPass.onClick.Set(OnBtnBuyPassClick);
        // The list is virtual, so row objects are reused across indices; each render must
        // therefore reset click handlers and controllers.
        _uiMid.rewardList.SetVirtual();
        _uiMid.rewardList.itemRenderer = OnRewardListRender;
        showItem_2 = _uiMid.showItem_2 as CommonItemCom;
        showItem_3 = _uiMid.showItem_3 as CommonItemCom;
        showItem_4 = _uiMid.showItem_4 as CommonItemCom;
        showItem_2.AddClickShowTip();
        showItem_3.AddClickShowTip();
        showItem_4.AddClickShowTip();
        // InitBtnCost sets _battlePassMeta before the first RefreshPage runs.
        InitBtnCost();
        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.btnTask, new HashSet<int>() { 30, 31 });
        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.btnExp, 33);
        Singleton<RedManager>.Instance.AddObjectBind(_uiMid.btnClaim, 32);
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
        RefreshPage();
        // Scrolls to the row for the current level, which sits at index level - 1.
        _uiMid.rewardList.ScrollToView(_nowLevel - 1);
    }

    public override void OnHide()
    {
        base.OnHide();
        // Cancels a pending preview update so it cannot run against a hidden panel.
        _updataPhasedDisplayHandel?.Stop();
        _updataPhasedDisplayHandel = null;
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.BattlePassRefresh, RefreshPage);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.BattlePassRefresh, RefreshPage);
    }

    private void OnRewardListRender(int index, GObject item)
    {
        GComponent gCom = item as GComponent;
        // The row index is stored on the object so OnUpdataPhasedDisplayOnItemRenderer can find
        // which levels are currently on screen.
        gCom.data = index;

        int level = index + 1; 
        if (!_rewardCfgDicts.ContainsKey(level))
        {
            return;
        }
        PassRewardMeta rewardCfg = _rewardCfgDicts[level];

        // A status above 0 means the reward for that level has already been claimed.
        int simpleRewardStatus = Singleton<BattlePassModel>.GetInstance().GetActivityNormalRewardStatus(level);
        int proRewardStatus = Singleton<BattlePassModel>.GetInstance().GetActivityProRewardStatus(level);
        int myLevel = Singleton<BattlePassModel>.GetInstance().GetActivityNowPassLevel();

        GComponent simpleComItem = gCom.GetChild("reward1").asCom;
        GComponent proComItem = gCom.GetChild("reward2").asCom;
        GComponent proComItem2 = gCom.GetChild("reward3").asCom;
        CommonItemCom simpleRewardReward = (CommonItemCom)simpleComItem;
        CommonItemCom proReward = (CommonItemCom)proComItem;
        CommonItemCom proReward2 = (CommonItemCom)proComItem2;
        GTextField levelNum = gCom.GetChild("textLevelNum").asTextField;
        Controller proRewardNumCtrl = gCom.GetController("cProRewardNum");
        Controller simpleRewardStatusCtrl = gCom.GetController("cSimpleRewaredStatus");
        Controller proRewardStatusCtrl = gCom.GetController("cProRewaredStatus");
        // Missing reward entries become null; the ordinary slot is then hidden, and the second
        // advanced slot is not filled.
        ItemInfo simpleReward = rewardCfg.OrdinaryRewards.Count > 0 ? rewardCfg.OrdinaryRewards[0] : null;
        ItemInfo firstProRewardInfo = rewardCfg.AdvancedRewards.Count > 0 ? rewardCfg.AdvancedRewards[0] : null;
        ItemInfo secondProRewardInfo = rewardCfg.AdvancedRewards.Count > 1 ? rewardCfg.AdvancedRewards[1] : null;

        levelNum.SetVar("level", rewardCfg.Level.ToString()).FlushVars();

        simpleRewardReward.SetData(simpleReward);
        proReward.SetData(firstProRewardInfo);

        // cProRewardNum picks a layout with one advanced reward (0) or two (1).
        if(secondProRewardInfo == null)
        {
            proRewardNumCtrl.selectedIndex = 0;
        }
        else
        {
            proRewardNumCtrl.selectedIndex = 1;
            proReward2.SetData(secondProRewardInfo);
        }

        // Handlers are cleared first because the virtual list reuses rows and Add would otherwise
        // stack callbacks.
        simpleRewardReward.onClick.Clear();
        
        //等级已经领取
        if (simpleRewardStatus > 0)
        {
            // cSimpleRewaredStatus
            // - 0 等级未达到
            // - 1 可领取
            // - 2 已领取
            simpleRewardStatusCtrl.selectedIndex = 2;
            simpleRewardReward.onClick.Add(()=> {
                Singleton<ToolManager>.Instance.ShowItemTip(simpleReward.itemId);
            });
        }
        else
        {
            if (level <= myLevel)
            {
                simpleRewardStatusCtrl.selectedIndex = 1;
                simpleRewardReward.onClick.Add(() => {
                    // Request type 1 claims the ordinary reward of this level; the advanced slots
                    // use type 2.
                    Singleton<BattlePassModule>.Instance.SendGetActivityPassRewardReq(level, 1);
                });
            }
            else
            {
                simpleRewardStatusCtrl.selectedIndex = 0;
                simpleRewardReward.onClick.Add(() => {
                    Singleton<ToolManager>.Instance.ShowItemTip(simpleReward.itemId);
                });
                // Each not-yet-reached row asks for a deferred preview update; the timer guard in
                // UpdataPhasedDisplayOnItemRenderer collapses these into one.
                UpdataPhasedDisplayOnItemRenderer();
            }
        }

        // Hidden when there is no ordinary reward or its itemId is 0.
        simpleComItem.visible = simpleReward != null && simpleReward.itemId != 0;

        if (proRewardStatus > 0)
        {
            proRewardStatusCtrl.selectedIndex = 2;
        }
        else
        {
            // Advanced rewards are claimable (1) only when the level is reached and the advanced
            // pass is owned; otherwise 0, even for reached levels.
            if (level <= myLevel)
            {
                if (Singleton<BattlePassModel>.GetInstance().IsActivityProBattlePass())
                {
                    proRewardStatusCtrl.selectedIndex = 1;
                }
                else
                {
                    proRewardStatusCtrl.selectedIndex = 0;
                }
            }
            else
            {
                proRewardStatusCtrl.selectedIndex = 0;
            }
        }

        proReward.onClick.Clear();
        proReward2.onClick.Clear();
        // Locked (0) and claimed (2) rows only show item tips; claimable rows (1) send the type 2
        // claim from either advanced slot.
        if(proRewardStatusCtrl.selectedIndex == 0 || proRewardStatusCtrl.selectedIndex == 2)
        {
            proReward.onClick.Add(() => {
                Singleton<ToolManager>.Instance.ShowItemTip(firstProRewardInfo.itemId);
            });
            if (secondProRewardInfo != null)
            {
                proReward2.onClick.Add(() => {
                    Singleton<ToolManager>.Instance.ShowItemTip(secondProRewardInfo.itemId);
                });
            }
        }else if (proRewardStatusCtrl.selectedIndex == 1)
        {
            proReward.onClick.Add(() => {
                Singleton<BattlePassModule>.Instance.SendGetActivityPassRewardReq(level, 2);
            });
            proReward2.onClick.Add(() => {
                Singleton<BattlePassModule>.Instance.SendGetActivityPassRewardReq(level, 2);
            });
        }
    }

    private void OnBtnBuyPassClick(EventContext context)
    {
        // Purchases are refused once the server time is past the activity's endTime.
        if (_mPassTime.endTime < Singleton<TimeManager>.Instance.ServerTimeSecInt)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("BattlePassUI_1"));
            return;
        }
        OnBtnBuyNormalClickCall();
    }

    private void OnBtnBuyNormalClickCall()
    {
        // The pass price is the FundPurchase recharge entry whose id is RechargeId[1] of the
        // current pass config.
        var rechargeCfgMap = ((RechargeDao)Singleton<DaoManager>.Instance.GetDao(DBName.RechargeDB)).GetDataByTypeDict(EnumProductType.FundPurchase);
        int nowRechargeId = _battlePassMeta.RechargeId[1];
        RechargeMeta rechargeCfg = rechargeCfgMap[nowRechargeId];
        if (rechargeCfg != null)
        {
            Singleton<ToolManager>.Instance.Recharge(rechargeCfg);
        }
    }

    /// <summary>
    /// Reads the current pass config and fills the buy button with the recharge price and the tip
    /// text with that price times 10.
    /// </summary>
    private void InitBtnCost()
    {
        _battlePassMeta = Singleton<BattlePassModel>.GetInstance().GetActivityNowPassConfig();

        #region 替换为礼包
        var rechargeCfgMap = ((RechargeDao)Singleton<DaoManager>.Instance.GetDao(DBName.RechargeDB)).GetDataByTypeDict(EnumProductType.FundPurchase);

        int nowRechargeId = _battlePassMeta.RechargeId[1];
        RechargeMeta rechargeCfg = rechargeCfgMap[nowRechargeId];
        
        GTextField titleTF = _uiMid.btnBuyPass.asCom.GetChild("title").asTextField;
        titleTF.text = $"{GlobalVar.MONEY_SYMBOL}{rechargeCfg.RmbNum}";

        _uiMid.buyTips.SetVar("count", (rechargeCfg.RmbNum * 10).ToString()).FlushVars();
        #endregion

    }

    private void OnBtnClaimClick(EventContext context)
    {
        //新的领取逻辑,直接领取当前等级
        var myLevel = Singleton<BattlePassModel>.GetInstance().GetActivityNowPassLevel();
        // Sends request type 3 with the player's current level, unlike the per-row type 1 and 2
        // claims.
        Singleton<BattlePassModule>.GetInstance().SendGetActivityPassRewardReq(myLevel, 3);
    }

    private void OnBtnExpClick(EventContext context)
    {
        // Buying experience is blocked after the activity end time, as with the other entry
        // buttons.
        if (_mPassTime.endTime < Singleton<TimeManager>.Instance.ServerTimeSecInt)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("BattlePassUI_1"));
            return;
        }

        var nowPass = Singleton<BattlePassModel>.GetInstance().GetActivityNowPassTime();


        var passRewardCfg = ((PassRewardDao)Singleton<DaoManager>.Instance.GetDao(DBName.PassRewardDB)).QueryPassRewardByActId(Constant.EnumBattlePass.Activity, _battlePassMeta.ID);
        var myLevel = Singleton<BattlePassModel>.GetInstance().GetActivityNowPassLevel();
        var exp = Singleton<BattlePassModel>.GetInstance().GetActivityNowPassExp();
        // The last reward entry's Exp is treated as the cap: once current exp reaches it, a tip is
        // shown instead of opening the purchase view.
        if (passRewardCfg[passRewardCfg.Count - 1].Exp <= exp)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("BattlePassBuyUI_1"));
            return;
        }
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ActivityLevelBuyView);
    }

    private void OnBtnTaskClick(EventContext context)
    {
        if (_mPassTime.endTime < Singleton<TimeManager>.Instance.ServerTimeSecInt)
        {
            Singleton<ToolManager>.Instance.ShowLineTip(LanguageManager.Get("BattlePassUI_1"));
            return;
        }
        // Opens the task panel, ActivityBattlePassMissionView.
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.ActivityBattlePassMissionView);
    }

    /// <summary>
    /// Rebuilds all panel data from the model and config; it runs on show and on every
    /// BattlePassRefresh event, and hides the panel when the feature is closed or no valid pass
    /// config or end time exists.
    /// </summary>
    private void RefreshPage(object obj = null)
    {
        if (!Singleton<BattlePassModel>.GetInstance().IsActivityBattlePassFuncOpen())
        {
            Hide();
            return;
        }
        _rewardCfgDicts.Clear();
        _rewardCfgs.Clear();
        // Saved before reloading so the milestone preview is recomputed only when the level has
        // changed.
        var lastLevel = _nowLevel;
        _battlePassMeta = Singleton<BattlePassModel>.GetInstance().GetActivityNowPassConfig();
        _mPassTime = Singleton<BattlePassModel>.GetInstance().GetActivityNowPassTime();
        _nowLevel = Singleton<BattlePassModel>.GetInstance().GetActivityNowPassLevel();
        _nowExp = Singleton<BattlePassModel>.GetInstance().GetActivityNowPassExp();

        if (_battlePassMeta == null || _mPassTime.endTime == 0)
        {
            Hide();
            return;
        }

        // Per-activity keys in phasedDisplayMap come from PassControlDao.ConvertId with the
        // Activity pass type.
        var activityId = PassControlDao.ConvertId(Constant.EnumBattlePass.Activity, _battlePassMeta.ID);
        _phasedDisplayMap = ((PassRewardDao)Singleton<DaoManager>.Instance.GetDao(DBName.PassRewardDB)).phasedDisplayMap[activityId];

        var passMetas = ((PassRewardDao)Singleton<DaoManager>.Instance.GetDao(DBName.PassRewardDB)).QueryAllBattlePassMeta(Constant.EnumBattlePass.Activity);
        for (int i = 0; i < passMetas.Count; i++)
        {
            _rewardCfgs.Add(passMetas[i]);
        }

        // Only rows for the current pass config enter the dictionary; Level is the key.
        for (int i = 0; i < _rewardCfgs.Count; i++)
        {
            if (_rewardCfgs[i].ActivityId == _battlePassMeta.ID)
            {
                PassRewardMeta randomActivity = _rewardCfgs[i];
                _rewardCfgDicts.Add(_rewardCfgs[i].Level, randomActivity);
            }
        }

        UpdataExpBar();
        UpdataAdvancedDisplay();
        UpdataActivityTime();

        if(lastLevel != _nowLevel)
        {
            UpdataPhasedDisplay(GetPhasedDisplayLevel(_nowLevel));
        }
    }

    /// <summary>
    /// Fills the experience bar for progress within the current level. Example: at level 3 with Exp
    /// 200 for level 3, Exp 350 for level 4 and 260 current exp, max = 150 and value = 60. Past the
    /// last level the bar is shown full.
    /// </summary>
    public void UpdataExpBar()
    {
        if (_nowLevel + 1 > _rewardCfgDicts.Count)
        {
            int nowMaxLevelExp = _rewardCfgDicts[_rewardCfgDicts.Count - 1].Exp;
            int nowMax2LevelExp = _rewardCfgDicts[_rewardCfgDicts.Count - 2].Exp;
            _uiMid.battlePassBar.max = (nowMaxLevelExp - nowMax2LevelExp);
            _uiMid.battlePassBar.value = (nowMaxLevelExp - nowMax2LevelExp);
        }
        else
        {
            var nowNextLevelExp = _rewardCfgDicts[_nowLevel + 1].Exp;
            // A level of 0 or less uses 0 as the current level's threshold.
            var nowLevelExp = _nowLevel <= 0 ? 0 : _rewardCfgDicts[_nowLevel].Exp;
            int sub = nowNextLevelExp - nowLevelExp;
            _uiMid.battlePassBar.max = sub;
            _uiMid.battlePassBar.value = _nowExp - nowLevelExp;
        }
    }

    public void UpdataAdvancedDisplay()
    {
        // Shows the first AdvancedDisplay item of the pass config as the advanced pass icon, with
        // a tap showing its tip.
        ItemInfo advanceItem = _battlePassMeta.AdvancedDisplay[0];
        _uiMid.showItem_1.url = Singleton<ToolManager>.Instance.GetItemIconById(advanceItem.itemId);
        _uiMid.showItem_1.onClick.Set(() => {
            Singleton<ToolManager>.Instance.ShowItemTip(advanceItem.itemId);
        });
        // The tip text shows the number of levels in this activity's reward set.
        _uiMid.textTips.SetVar("level", _rewardCfgDicts.Count.ToString()).FlushVars();
    }

    public void UpdataActivityTime()
    {
        _uiMid.textBattlePassLevel.text = _nowLevel.ToString();

        // All three times are server seconds formatted for display; the reward-claim window runs
        // from start time to getEndTime.
        var actStartTime = Singleton<TimeManager>.Instance.ConvertToDateTimeStr(_mPassTime.startTime, "yyyy-MM-dd HH:mm:ss");
        var actEndTime = Singleton<TimeManager>.Instance.ConvertToDateTimeStr(_mPassTime.endTime, "yyyy-MM-dd HH:mm:ss");
        var actGetEndTime = Singleton<TimeManager>.Instance.ConvertToDateTimeStr(_mPassTime.getEndTime, "yyyy-MM-dd HH:mm:ss");

        _uiMid.textActTime.SetVar("time1", actStartTime).SetVar("time2", actEndTime).FlushVars();
        _uiMid.textGetRewardTime.SetVar("time1", actStartTime).SetVar("time2", actGetEndTime).FlushVars();

        // Setting numItems redraws the reward list with one row per level.
        _uiMid.rewardList.numItems = _rewardCfgDicts.Count;

        // The buy button and its lock overlay are shown only while the advanced pass is not owned.
        _uiMid.btnBuyPass.visible = !Singleton<BattlePassModel>.GetInstance().IsActivityProBattlePass();
        _uiMid.buyPassLock.visible = !Singleton<BattlePassModel>.GetInstance().IsActivityProBattlePass();
    }

    public int GetPhasedDisplayLevel(int level)
    {
        return _phasedDisplayMap[level];
    }

    /// <summary>
    /// Fills the preview area with the given level's first ordinary reward and up to two advanced
    /// rewards, hiding any empty slot.
    /// </summary>
    public void UpdataPhasedDisplay(int nowShowLevel)
    {
        if (!_rewardCfgDicts.ContainsKey(nowShowLevel))
        {
            // For an unknown level only the first two slots are hidden; showItem_4 keeps its
            // current state.
            showItem_2.visible = false;
            showItem_3.visible = false;
            return;
        }

        var rewardCfg = _rewardCfgDicts[nowShowLevel];

        _uiMid.textShowReward.SetVar("level", nowShowLevel.ToString()).FlushVars();

        var ordinaryFirst = rewardCfg.OrdinaryRewards.Count > 0 ? rewardCfg.OrdinaryRewards[0] : null;
        var advancedFirst = rewardCfg.AdvancedRewards.Count > 0 ? rewardCfg.AdvancedRewards[0] : null;
        var advancedSecond = rewardCfg.AdvancedRewards.Count > 1 ? rewardCfg.AdvancedRewards[1] : null;

        showItem_2.SetData(ordinaryFirst);
        showItem_2.visible = ordinaryFirst != null;

        showItem_3.SetData(advancedFirst);
        showItem_3.visible = advancedFirst != null;

        showItem_4.SetData(advancedSecond);
        showItem_4.visible = advancedSecond != null;
    }

    public void UpdataPhasedDisplayOnItemRenderer()
    {
        if (_updataPhasedDisplayHandel == null)
        {
            // Waits three frames so the list has finished laying out its rows before the visible
            // children are read.
            _updataPhasedDisplayHandel = Singleton<TimeManager>.Instance.DelayDoByFrame(3, OnUpdataPhasedDisplayOnItemRenderer);
        }
    }

    private void OnUpdataPhasedDisplayOnItemRenderer()
    {
        // Cleared first so later renders can schedule a new update.
        _updataPhasedDisplayHandel = null;
        var children = _uiMid.rewardList.GetChildren();
        int maxLevel = 0;
        for (int i = 0; i < children.Length; i++)
        {
            // Finds the highest level among the rendered rows (stored index + 1) and previews the
            // milestone mapped from it.
            int showLevel = (int)children[i].data + 1;
            if(showLevel > maxLevel)
            {
                maxLevel = showLevel;
            }
        }
        UpdataPhasedDisplay(GetPhasedDisplayLevel(maxLevel));
    }
}
