/*
 * Event window that lists every cumulative-spend reward tier. OnShow copies the configs from
 * ConsumptionModule, UpdateSevenDayChange sorts them and sizes the virtual list, and OnItemRender
 * binds each recycled cell to a cached ConsumptionItem. The same refresh runs on each
 * LimitConsumption event. OnAddUIListener registers that event together with a once-per-second
 * timer for the remaining-time label, and OnRemoveUIListener undoes both. The go-recharge button
 * opens StoreView.
 */
using FairyGUI;
using System;
using System.Collections.Generic;

public class ConsumptionView : UIPanelBase
{
    private MidConsumptionView _uiMid;

    /// <summary>
    /// Keyed by the cell's GameObject instance id, so each pooled cell of the virtual list gets one
    /// ConsumptionItem that is awakened once and then refilled with whatever index the cell
    /// currently shows.
    /// </summary>
    private Dictionary<int, ConsumptionItem> listItem;

    private List<SpecialGiftMeta> alldata;

    private Timer timer;

    public override void OnInitUIMid()
    {
        _uiMid = new MidConsumptionView(view);
    }

    public override void OnCreate(object obj = null)
    {
        _uiMid.btnGoRecharge.onClick.Set(OnClickGoRecharge);
        _uiMid.listPrize.itemRenderer = OnItemRender;
        _uiMid.listPrize.SetVirtual();
        _uiMid.listPrize.onClickItem.Set(OnClickItem);
        listItem = new Dictionary<int, ConsumptionItem>();
    }

    private void OnClickItem(EventContext context)
    {
    }

    private void OnItemRender(int index, GObject item)
    {
        int goInstanceId = item.displayObject.gameObject.GetInstanceID();
        if (!listItem.ContainsKey(goInstanceId))
        {
            listItem.Add(goInstanceId, new ConsumptionItem());
            listItem[goInstanceId].panelType = UIDefine.BattleTaskItem;
            listItem[goInstanceId].Awake(item.asCom);
        }

        listItem[goInstanceId].SetData(alldata[index]);
    }

    private void OnClickGoRecharge(EventContext context)
    {
        UIMgr.Instance.ShowPanel(UIDefine.StoreView);
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        alldata = new List<SpecialGiftMeta>();
        List<IMeta> allCfgData = ConsumptionModule.Instance.GetAllCfgData();
        for (int i = 0; i < allCfgData.Count; i++)
        {
            // A config that is not a SpecialGiftMeta becomes a null entry here;
            // ConsumptionItem.SetData then only makes its row visible.
            SpecialGiftMeta meta = allCfgData[i] as SpecialGiftMeta;
            alldata.Add(meta);
        }
        UpdateSevenDayChange();
    }

    private void UpdateSevenDayChange(object obj = null)
    {
        // 执行排序
        alldata.Sort(SortDay);
        _uiMid.listPrize.numItems = alldata.Count;
        _uiMid.textTodayRechargeNum.text = string.Format(LanguageManager.Get("Consumption_Ui_3"), HeroModel.Instance.GetIntProp(PropCode.Attr_SpecialGiftNum));
    }

    /// <summary>
    /// Orders tiers that pass CheckRecharge first, then unclaimed before claimed, then by ascending
    /// Day. For example, if both tiers pass CheckRecharge, Day 3 claimed and Day 5 unclaimed sort
    /// as Day 5, Day 3.
    /// </summary>
    private int SortDay(SpecialGiftMeta x, SpecialGiftMeta y)
    {
        if (ConsumptionModule.Instance.CheckRecharge(x) && ! ConsumptionModule.Instance.CheckRecharge(y))
        {
            return -1;
        }
        else if (!ConsumptionModule.Instance.CheckRecharge(x) && ConsumptionModule.Instance.CheckRecharge(y))
        {
            return 1;
        }
        else
        {
            // 将已领取的排在最后面
            if (ConsumptionModule.Instance.IsConsumptionGetPrize(x.Day) && !ConsumptionModule.Instance.IsConsumptionGetPrize(y.Day))
            {
                return 1;
            }
            else if (!ConsumptionModule.Instance.IsConsumptionGetPrize(x.Day) && ConsumptionModule.Instance.IsConsumptionGetPrize(y.Day))
            {
                return -1;
            }
            else
            {
                return x.Day.CompareTo(y.Day);
            }
        }
    }

    //刷新时间
    private void StartTime()
    {
        // Stopping first keeps at most one timer running when listeners are added again.
        StopTime();
        timer = TimeManager.Instance.StartTimer(0, 1, OnTimer, true);
    }

    private void OnTimer(float arg1, bool arg2)
    {
        if (ConsumptionModule.Instance.IsOpen())
        {
            // 获取开始时间
            int startTime = ConsumptionModule.Instance.GetOpenTime();
            // 判断剩余时间
            if (startTime > 0)
            {
                // The deadline is open time plus duration, e.g. 1000 + 86400 = 87400. While server
                // time is below it a countdown is shown, otherwise SevendayRecharge_Ui_4. A closed
                // event or an open time of 0 or less shows SevendayRecharge_Ui_3.
                int endTime = startTime + ConsumptionModule.Instance.DurationTime();
                if (endTime - TimeManager.Instance.ServerTimeSecInt > 0)
                {
                    _uiMid.labTime.text = TimeManager.Instance.GetCountdownTime(endTime);
                }
                else
                {
                    _uiMid.labTime.text = LanguageManager.Get("SevendayRecharge_Ui_4");
                }
            }
            else
            {
                _uiMid.labTime.text = LanguageManager.Get("SevendayRecharge_Ui_3");
            }
        }
        else
        {
            _uiMid.labTime.text = LanguageManager.Get("SevendayRecharge_Ui_3");
        }
    }

    private void StopTime()
    {
        if (timer != null)
        {
            // Reset to null so a later StartTime or a repeated StopTime finds no live timer.
            timer.Stop();
            timer = null;
        }
    }

    public override void OnAddUIListener()
    {
        StartTime();
        AddListener(UIEventType.LimitConsumption, UpdateSevenDayChange);
    }

    public override void OnRemoveUIListener()
    {
        StopTime();
        RemoveListener(UIEventType.LimitConsumption, UpdateSevenDayChange);
    }
}
