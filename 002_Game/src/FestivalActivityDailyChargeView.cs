/*
 * Shows the festival daily recharge tiers with today's recharge total and a countdown. RefreshPage
 * rebuilds the rows from every DailyChargeV2DB entry, sorts them with SortFunc and sets the list
 * count. It then derives _endTime from the first sorted meta's time type and value. OnShow runs
 * RefreshPage before StartTimer so the first tick already has the end time. The
 * RefreshFestivalDailyRechargePage event reruns RefreshPage, and OnHide stops the timer.
 */
using System.Collections.Generic;
using FairyGUI;
using NetCmd;
using UnityEngine;
using TALNEZOGame;

public class FestivalActivityDailyChargeView : UIPanelBase
{
    private MidFestivalActivityDailyChargeView _uiMid;
    /// <summary>
    /// Rebuilt on each refresh from the whole table and read by row index in OnRechargeItemRender.
    /// </summary>
    private List<DailyChargeV2Meta> _listMeta = new List<DailyChargeV2Meta>();
    private Timer _timer;
    private int _endTime;

    public override void OnInitUIMid()
    {
        _uiMid = new MidFestivalActivityDailyChargeView(view);
    }

    public override void OnCreate(object obj = null)
    {
        _uiMid.btnGoRecharge.onClick.Set(OnBtnGoRechargeClick);
        _uiMid.listRechargeItems.itemRenderer = OnRechargeItemRender;
        _uiMid.listRechargeItems.foldInvisibleItems = true;
    }

    private void RefreshPage(object obj = null)
    {
        int totalRechargeToday = (int) Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_DailyRechargeRMB);
        _uiMid.textDailyRechargeNum.text = $"{GlobalVar.MONEY_SYMBOL}{totalRechargeToday}";
        List<IMeta> allMeta = Singleton<DaoManager>.Instance.QueryAll(DBName.DailyChargeV2DB);
        // Clearing first keeps a repeated refresh from adding the table's entries twice.
        _listMeta.Clear();
        for (int i = 0; i < allMeta.Count; i++)
        {
            DailyChargeV2Meta meta = allMeta[i] as DailyChargeV2Meta;
            _listMeta.Add(meta);
        }
        // The sort runs before numItems so rendering sees the sorted order.
        _listMeta.Sort(SortFunc);
        _uiMid.listRechargeItems.numItems = _listMeta.Count;
        // The first row after sorting supplies the activity time window; ConvertActivityOpenTime
        // writes the end second into _endTime through ref.
        DailyChargeV2Meta itemMeta = _listMeta[0];
        int dateStartSec = 0;
        Singleton<TimeManager>.Instance.ConvertActivityOpenTime(itemMeta.timetype, itemMeta.timevalue, ref dateStartSec,
            ref _endTime);
    }
    /// <summary>
    /// Each Reward must parse as an int. For every entry in the list, a matching Num adds 1000 to
    /// that side, and the larger Reward gets 10 once (ties get nothing). Heavier rows sort later. With one
    /// entry of Num 30, x "30" gets 1000 and y "60" gets 10, so x goes after y. With an empty list
    /// only the larger Reward gets 10.
    /// </summary>
    private int SortFunc(DailyChargeV2Meta x,DailyChargeV2Meta y)
    {
        var list = Singleton<FestivalActivityDailyChargeModel>.Instance.GetDailyAddupRewardList();
        int weightX = 0;
        int weightY = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Num == int.Parse(x.Reward))
            {
                weightX += 1000;
            }
            if (list[i].Num == int.Parse(y.Reward))
            {
                weightY += 1000;
            }
        }

        if (int.Parse(x.Reward)<int.Parse(y.Reward))
        {
            weightY += 10;
        }
        else if (int.Parse(x.Reward)>int.Parse(y.Reward))
        {
            weightX += 10;
        }
        return weightX.CompareTo(weightY);
    }
    private void OnRechargeItemRender(int index, GObject item)
    {
        GComponent com = item.asCom;
        DailyChargeV2Meta meta = _listMeta[index];
        int totalRecharge = (int) Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_RechargeTotalRMB);
        // Rows whose ShowLimit exceeds the lifetime recharge total are hidden, and
        // foldInvisibleItems set in OnCreate keeps them from taking space. With 500 recharged, a
        // row with ShowLimit 1000 is hidden and one with 500 is shown.
        if (totalRecharge >= meta.ShowLimit)
        {
            com.visible = true;
            // Only visible rows get a wrapper and SetData; each render builds a new one.
            FestivalDailyChargeItem festivalRechargeItem = new FestivalDailyChargeItem(com);
            festivalRechargeItem.SetData(index, meta);
        }
        else
        {
            com.visible = false;
        }
    }
    private void OnBtnGoRechargeClick(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.StoreView, (int)PageIndex.Money);
    }
    public override void OnShow(int pageIdx, object obj = null)
    {
        RefreshPage();
        StartTimer();
    }

    private void StartTimer()
    {
        // 启动定时器，每秒更新一次活动剩余时间
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }

        _timer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimer, true, "");
    }
    private void OnTimer(float leftTime, bool state)
    {
        int curTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
        int leftEndTime =_endTime - curTime;
        // Only a negative remainder stops the timer, so zero seconds left still shows a countdown.
        if (leftEndTime <0)
        {
            // 停止定时器
            StopTimer();
            return;
        }

        _uiMid.textTime.text = LanguageManager.GetFormat("SevenDayRecharge_2",
            Singleton<TimeManager>.Instance.GetCountdownTime(leftEndTime, true, true));
    }
    private void StopTimer()
    {
        _uiMid.textTime.text = "";
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
    }
    public override void OnHide()
    {
        StopTimer();
    }
    
    public override void OnAddUIListener()
    {
        AddListener(UIEventType.RefreshFestivalDailyRechargePage, RefreshPage);
    }
    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.RefreshFestivalDailyRechargePage, RefreshPage);
    }
}
