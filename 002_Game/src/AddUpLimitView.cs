/*
 * Shows the tiers of a cumulative limited-time recharge, each with a progress bar toward its
 * required amount, its reward items and a claim button. UpdateSevenDayChange loads the claimed
 * records and the tiers that GetLimitListByOpEdDays returns, and sorts the tiers. Reachable
 * unclaimed tiers come first, then unreached ones, then claimed ones. It then sets the list count,
 * and OnItemRender builds each cell. A timer runs while the panel is enabled and shows the
 * countdown to the end time. The data-refresh event rebuilds the list.
 */
using System.Collections.Generic;
using FairyGUI;

public class AddUpLimitView : UIPanelBase
{
    private MidAddUpLimitView _uiMid;
    private Timer _timer;
    /// <summary>
    /// Claimed tiers; a tier counts as claimed when a record's Num equals its Reward amount.
    /// </summary>
    private List<NetCmd.TimeLimitRecharges> awardStateList;
    
    List<LimitDailyChargeMeta> _listMeta;
    public override void OnInitUIMid()
    {
        _uiMid = new MidAddUpLimitView(view);
    }

    public override void OnCreate(object obj = null)
    {
        _uiMid.btnGoRecharge.onClick.Set(OnClickGoRecharge);
        _uiMid.listPrize.itemRenderer = OnItemRender;
        // Hidden cells take no space in the list.
        _uiMid.listPrize.foldInvisibleItems = true;
    }

    private void OnItemRender(int index, GObject item)
    {
        GComponent cell = item.asCom;
        var cfg = _listMeta[index];
        // Tiers whose ShowLimit is above the player's total recharge are hidden, and the rest of
        // the cell is not updated.
        if ((int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_RechargeTotalRMB) < cfg.ShowLimit)
        {
            cell.visible = false;
            return;
        }
        cell.visible = true;
        GTextField txtNum = cell.GetChild("textNeedRechargeNum").asTextField;
        GList awardList = cell.GetChild("rewardList").asList;
        Controller state = cell.GetController("cStatus");
        var btnGet = cell.GetChild("btnGet").asButton;
        var progress = cell.GetChild("programBar").asProgress;
        var textProcess = cell.GetChild("processText").asTextField;
        var numRecharge = Singleton<RechargeModule>.Instance.GetAddUpLimitRechargeNum();

        txtNum.text = LanguageManager.GetFormat("LimitAddUpRechargeView_2", GlobalVar.MONEY_SYMBOL, cfg.Reward);
        progress.max = cfg.Reward;
        progress.value = numRecharge >= progress.max ? progress.max : numRecharge;
        // The text is clamped like the bar: a recharge of 150 against a Reward of 100 shows
        // "100/100", and 40 shows "40/100".
        textProcess.text = $"{System.Math.Clamp(numRecharge, 0, cfg.Reward)}/{cfg.Reward}";
        
        var awardArr = Singleton<ToolManager>.Instance.ConvertStringToItemInfoList(cfg.Award);
        Singleton<UIHelper>.Instance.SetItemList(awardList, awardArr);

        bool isReceive = false;
        for (int i = 0; i < awardStateList.Count; i++)
        {
            var _cfg = awardStateList[i];
            if (_cfg.Num == cfg.Reward)
            {
                isReceive= true;
                break;
            }
        }
        // Controller page 0 is not yet reached with the button disabled, 1 is claimed, and 2 is
        // claimable with the button enabled.
        btnGet.enabled = false;
        state.selectedIndex = 0;
        if (isReceive)
        {
            state.selectedIndex = 1;
        }
        else
        {
            if(numRecharge >= cfg.Reward)
            {
                state.selectedIndex = 2;
                btnGet.enabled = true;
            }
        }
        
        // Set replaces any earlier handler on a reused cell, so each click claims only the tier
        // rendered last.
        btnGet.onClick.Set(() =>
        {
            Singleton<RechargeModule>.Instance.SendLimitAddUpReward(cfg.Reward);
        });
    }

    private void OnClickGoRecharge(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.StoreView, 2);
    }

    public override void OnShow(object obj = null)
    {
        var metaList = Singleton<DaoManager>.Instance.QueryAll(DBName.LimitDailyChargeDB);
        var headerMetaList = Singleton<RechargeModule>.Instance.GetLimitListByOpEdDays(metaList);
        for (int i = 0; i < headerMetaList.Count; i++)
        {
            var meta = headerMetaList[i];
            if (!string.IsNullOrEmpty(meta.Banner))
            {
                break;
            }
        }
        UpdateSevenDayChange();
    }
    
    private void UpdateSevenDayChange()
    {
        // awardStateList must be loaded before the sort, because GetScore reads it.
        awardStateList = Singleton<RechargeModule>.Instance.GetLimitAddUpList();
        var metaList = Singleton<DaoManager>.Instance.QueryAll(DBName.LimitDailyChargeDB);
        _listMeta = Singleton<RechargeModule>.Instance.GetLimitListByOpEdDays(metaList);
        var numRecharge = Singleton<RechargeModule>.Instance.GetAddUpLimitRechargeNum();
        _uiMid.nowaddnum.text = $"{GlobalVar.MONEY_SYMBOL}{numRecharge}";
        _listMeta.Sort(SortList);
        _uiMid.listPrize.numItems = _listMeta.Count;
    }

    private int SortList(LimitDailyChargeMeta x, LimitDailyChargeMeta y)
    {
        // Example: tiers of 100 (claimed), 200 (reached, unclaimed) and 500 (not reached) score 1,
        // -1 and 0, so the order is 200, 500, 100. Equal scores are ordered by Reward, smallest
        // first.
        int xScore = GetScore(x);
        int yScore = GetScore(y);
        if (xScore != yScore)
            return xScore.CompareTo(yScore);
        return x.Reward.CompareTo(y.Reward);
    }
    
    private int GetScore(LimitDailyChargeMeta meta)
    {
        int score = 0;
        bool isReceive = false;
        for (int i = 0; i < awardStateList.Count; i++)
        {
            var cfg = awardStateList[i];
            if (cfg.Num == meta.Reward)
            {
                isReceive = true;
                score = 1;
                break;
            }
        }
        if(isReceive == false && Singleton<RechargeModule>.Instance.GetAddUpLimitRechargeNum() >= meta.Reward)
        {
            score = -1;
        }
        return score;
    }

    private void UpdateUI(object obj = null)
    {
        UpdateSevenDayChange();
    }
    
    private void StartTimer()
    {
        StopTimer();
        // Any running timer is stopped first, so only one timer updates the label.
        _timer = Singleton<TimeManager>.Instance.StartTimer(0, 0.5f, OnTimer);
    }

    private void OnTimer(float arg1, bool arg2)
    {
        var endTime = Singleton<RechargeModule>.Instance.GetlimitEndTime();
        // Shows the remaining time while the end is still ahead of server time, and otherwise
        // shows the fixed ended text.
        if (endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt > 0)
        {
            _uiMid.labTime.text = Singleton<TimeManager>.Instance.GetCountdownTime(endTime, false);
        }
        else
        {
            _uiMid.labTime.text = LanguageManager.Get("BattlePassBuyExpErr_1");
        }
    }
    private void StopTimer()
    {
        if(_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
    }
    
    /// <summary>
    /// The timer lives only while the panel is enabled; OnDisable stops it.
    /// </summary>
    public override void OnEnable()
    {
        StartTimer();
    }
    
    public override void OnDisable()
    {
        StopTimer();
    }
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.REFRESH_LIMITADDUPRECHARGE_DATA, UpdateUI);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.REFRESH_LIMITADDUPRECHARGE_DATA, UpdateUI);
    }
}
