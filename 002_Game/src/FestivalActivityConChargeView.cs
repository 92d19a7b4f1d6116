/*
 * Lists the recharge days of a festival activity with today's recharge total, a display item and a
 * countdown. OnShow loads the open metas from FestivalActivityConChargeModel. Only when at least
 * one exists, InitView reads the first meta for the display item and day text, starts the timer
 * and calls UpdataView. UpdataView sorts the metas and sets the list count, rendering each row
 * through a new FestivalActivityConChargeItem. The FestivalActivityConChargChange event reruns
 * UpdataView, and OnDisable stops the timer.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using NetCmd;
using Proto;
using UnityEngine;
using TALNEZOGame;

public class FestivalActivityConChargeView : UIPanelBase
{
    private MidFestivalActivityConChargeView _uiMid;
    /// <summary>
    /// Open metas; sorted in place by SortFunc and read by row index in OnListRechargeItemsRender.
    /// </summary>
    List<IMeta> _listMetas = new List<IMeta>();
    private int _endTime;
    private Timer _timer;

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.FestivalActivityConChargChange, UpdateSevenDayChange);
    }

    public override void OnCreate(object obj = null)
    {
        _uiMid.btnGoRecharge.onClick.Set(OnClickBtnGoRecharge);
        _uiMid.listRechargeItems.itemRenderer = OnListRechargeItemsRender;
        _uiMid.listRechargeItems.foldInvisibleItems = true;
        _uiMid.btnTips.visible = false;
    }

    public override void OnDisable()
    {
        StopTimer();
    }

    public override void OnInitUIMid()
    {
        _uiMid = new MidFestivalActivityConChargeView(view);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.FestivalActivityConChargChange, UpdateSevenDayChange);
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        _listMetas = Singleton<FestivalActivityConChargeModel>.Instance.GetAllOpenMetas();
        // With no open metas the view is left unfilled and the timer never starts.
        if (_listMetas.Count > 0)
            InitView();
    }

    //业务逻辑--------------------
    private void InitView()
    {
        _endTime = Singleton<FestivalActivityConChargeModel>.Instance.GetEndTime();
        CommonItemCom itemReward1 = _uiMid.itemReward as CommonItemCom;
        // The first meta supplies the display item and DayDisplay; it is read before this call's
        // UpdataView sorts the list.
        ActivityConChargeMeta activityConChargeMeta = _listMetas[0] as ActivityConChargeMeta;
        int index = activityConChargeMeta.ItemDisplay;
        // ItemDisplay is used as a key into ItemDB, and the found meta's ItemIdx is what the
        // reward cell shows.
        ItemMeta itemMeta = (Singleton<DaoManager>.Instance.GetDao(DBName.ItemDB) as ItemDao).Query(index) as ItemMeta;
        itemReward1.SetData(itemMeta.ItemIdx);
        itemReward1.AddClickShowTip();
        _uiMid.textDayDisplay.text = activityConChargeMeta.DayDisplay;
        StartTimer();
        UpdataView();
    }

    private void UpdataView()
    {
        int totalRechargeToday = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_DailyRechargeRMB);
        _uiMid.textDailyRechargeNum.text = $"{GlobalVar.MONEY_SYMBOL}{totalRechargeToday}";
        // Sorting before numItems lets the render callback read rows in sorted order.
        _listMetas.Sort(SortFunc);
        _uiMid.listRechargeItems.numItems = _listMetas.Count;
    }

    private void UpdateSevenDayChange(object obj = null)
    {
        UpdataView();
    }

    private void OnClickBtnGoRecharge(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.StoreView, (int)PageIndex.Money);
    }

    private void OnListRechargeItemsRender(int index, GObject item)
    {
        GComponent com = item.asCom;
        IMeta meta = _listMetas[index];
        // A new wrapper is built on each render and rebinds the row's button and reward renderer,
        // replacing the earlier ones.
        FestivalActivityConChargeItem festivalRechargeItem = new FestivalActivityConChargeItem(com);
        festivalRechargeItem.SetData(index, meta);
    }

    private void OnTimer(float leftTime, bool state)
    {
        int curTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
        int leftEndTime = _endTime - curTime;
        // Only a negative remainder stops the timer, so zero seconds left still shows a countdown.
        if (leftEndTime < 0)
        {
            // 停止定时器
            StopTimer();
            return;
        }

        _uiMid.textTime.text = LanguageManager.GetFormat("SevenDayRecharge_2",
            Singleton<TimeManager>.Instance.GetCountdownTime(leftEndTime, true, true));
    }

    /// <summary>
    /// Received rows go after all others; otherwise rows sort by Day ascending. With Day 1 Received
    /// and Day 2 Doing, Day 2 comes first. With Day 1 Doing and Day 3 having no record (-1), Day 1
    /// comes first.
    /// </summary>
    private int SortFunc(IMeta a, IMeta b)
    {
        ActivityConChargeMeta meta1 = a as ActivityConChargeMeta;
        ActivityConChargeMeta meta2 = b as ActivityConChargeMeta;
        var record1 = Singleton<FestivalActivityConChargeModel>.Instance.GetDayRecharge(meta1.Day);
        var record2 = Singleton<FestivalActivityConChargeModel>.Instance.GetDayRecharge(meta2.Day);
        int state1 = -1;
        int state2 = -1;
        if (record1 != null) state1 = record1.State;
        if (record2 != null) state2 = record2.State;
        if (state1 == (int)NewSevenDayRecharge.Types.State.Received && state2 != (int)NewSevenDayRecharge.Types.State.Received)
        {
            return 1;
        }

        if (state1 != (int)NewSevenDayRecharge.Types.State.Received && state2 == (int)NewSevenDayRecharge.Types.State.Received)
        {
            return -1;
        }
        else
        {
            return meta1.Day.CompareTo(meta2.Day);
        }
    }
    #region 定时器更新时间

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

    private void StopTimer()
    {
        _uiMid.textTime.text = "";
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
    }

    #endregion
}
