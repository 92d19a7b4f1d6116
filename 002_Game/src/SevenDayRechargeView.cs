/*
 * Lists recharge rows for the function passed to OnShow as an EnumFunctionId, loading either
 * MengXinRecharge or ContinuousRecharge data from RechargeModule. For ContinuousRecharge, InitView
 * also shows the first config's display item and day text, reads the close time and starts a
 * countdown. UpdataView then sorts the rows and resets the list count. The
 * NewSevenDayRechargeChange event re-runs UpdataView, and OnDisable stops the timer and clears its
 * text.
 */
using FairyGUI;
using FairyGUI.Utils;
using NetCmd;
using System;
using System.Collections.Generic;

public class SevenDayRechargeView : UIPanelBase
{
    private MidSevenDayRechargeView _uiMid;
    private List<IMeta> listMetas = new List<IMeta>();
    private EnumFunctionId curFunctionId;
    private int endTime;
    private Timer timer;

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.NewSevenDayRechargeChange, UpdateSevenDayChange);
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
        _uiMid = new MidSevenDayRechargeView(view);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.NewSevenDayRechargeChange, UpdateSevenDayChange);
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        // Any other argument type only logs an error and leaves the current list and function id
        // untouched. An id outside the two handled ones gets an empty list.
        if (obj is EnumFunctionId _id) {
            listMetas = new List<IMeta>();
            curFunctionId = _id;
            if (curFunctionId == EnumFunctionId.MengXinRecharge) {
                listMetas = Singleton<RechargeModule>.Instance.GetMengxinAllDatas();
            } else if (curFunctionId == EnumFunctionId.ContinuousRecharge) {
                listMetas = Singleton<RechargeModule>.Instance.GetNewTimetypeConChargeDatas();
            }
            InitView();
        } else {
            Logger.LogError("传入参数错误 >>>>>> 非 EnumFunctionId 类型");
        }
    }

    private void InitView()
    {
        if (curFunctionId == EnumFunctionId.ContinuousRecharge) {
            endTime = Singleton<SevenDayRechargeModel>.Instance.GetNewSevenDayCloseTime();
            // 加载配置表信息 暂时只有一条配置
            CommonItemCom commonItemCom = _uiMid.itemReward as CommonItemCom;
            // Needs at least one config row. Its ItemDisplay is looked up in ItemDB and shown with
            // -1 as the count.
            NewTimetypeConChargeMeta everydayMeta = listMetas[0] as NewTimetypeConChargeMeta;
            int itemDisplay = everydayMeta.ItemDisplay;
            var itemMeta = (Singleton<DaoManager>.Instance.GetDao(DBName.ItemDB) as ItemDao).Query(itemDisplay) as ItemMeta;
            commonItemCom.SetData(itemMeta.ItemIdx, -1, false, true, false);
            commonItemCom.AddClickShowTip();
            _uiMid.textDayDisplay.text = everydayMeta.DayDisplay;

            StartTimer();
        }
        UpdataView();
    }

    private void UpdataView()
    {
        int curRechargeNum = (int)Singleton<HeroModel>.Instance.GetIntProp(PropCode.Attr_DailyRechargeRMB);
        _uiMid.textDailyRechargeNum.text = $"{GlobalVar.MONEY_SYMBOL}{curRechargeNum}";
        if (curFunctionId == EnumFunctionId.ContinuousRecharge) {
            // Only continuous recharge rows are re-sorted; other lists keep the order
            // RechargeModule returned.
            listMetas.Sort(SortFunc_1);
        }
        _uiMid.listRechargeItems.numItems = listMetas.Count;
    }

    private void UpdateSevenDayChange(object obj = null)
    {
        UpdataView();
    }

    private void OnClickBtnGoRecharge(EventContext context)
    {
        MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.StoreView, 2);
    }

    private void OnListRechargeItemsRender(int _index, GObject _item)
    {
        GComponent com = _item.asCom;
        IMeta meta = listMetas[_index];
        // Each render wraps the component anew and passes curFunctionId, which decides whether the
        // row is filled at all.
        SevenDayRechargeItem item = new SevenDayRechargeItem(com);
        item.SetData(_index, curFunctionId, meta);
    }

    private void OnTimer(float leftTime, bool state)
    {
        // Remaining seconds are the close time minus server time. Once the result is negative, the
        // timer stops and the label is cleared; exactly zero still shows.
        int time = endTime - Singleton<TimeManager>.Instance.ServerTimeSecInt;
        if (time < 0) {
            StopTimer();
            return;
        }

        _uiMid.textTime.text = LanguageManager.GetFormat("SevenDayRecharge_2", Singleton<TimeManager>.Instance.GetCountdownTime(time, true, true));
    }

    private int SortFunc_1(IMeta _a, IMeta _b)
    {
        NewTimetypeConChargeMeta l = _a as NewTimetypeConChargeMeta;
        NewTimetypeConChargeMeta r = _b as NewTimetypeConChargeMeta;

        NetCmd.NewSevenDayRecharge aInfo = Singleton<RechargeModule>.Instance.GetNewSevenDayRecharge(l.Day);
        NetCmd.NewSevenDayRecharge bInfo = Singleton<RechargeModule>.Instance.GetNewSevenDayRecharge(r.Day);
        int aState = -1;
        int bState = -1;
        if (aInfo != null) {
            aState = aInfo.State;
        }
        if (bInfo != null) {
            bState = bInfo.State;
        }

        // Claimed rows (state 2) sink below all others, and ties are ordered by Day: with day 1
        // claimed and day 2 claimable, day 2 comes first.
        if (aState == 2 && bState != 2) {
            return 1;
        } else if (aState != 2 && bState == 2) {
            return -1;
        } else {
            return l.Day.CompareTo(r.Day);
        }
    }

    private void StartTimer()
    {
        // Stopping any existing timer first keeps repeated InitView calls from running two
        // countdowns at once.
        if (timer != null) {
            timer.Stop();
            timer = null;
        }
        timer = Singleton<TimeManager>.Instance.StartTimer(0, 1, OnTimer);
    }

    private void StopTimer()
    {
        _uiMid.textTime.text = "";
        if (timer != null) {
            timer.Stop();
            timer = null;
        }
    }
}
