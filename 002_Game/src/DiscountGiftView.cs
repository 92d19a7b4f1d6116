/*
 * Lists the currently opened discount gifts and shows a countdown to their end. UpdateView runs on
 * show and on every DiscountGiftChange event. It reloads the gifts from the database, takes the
 * end time from the first gift, and sets the list count, which makes FairyGUI call OnItemRender
 * for each row. A timer started on enable and stopped on disable repaints the countdown from that
 * stored end time.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class DiscountGiftView : UIPanelBase
{
    private MidDiscountGiftView _uiMid;

    /// <summary>
    /// Row wrappers are cached by index; each is created once and reused whenever that index is
    /// rendered again.
    /// </summary>
    private List<DiscountGiftItem> _giftItems = new List<DiscountGiftItem>();
    private List<DiscountGiftMeta> _giftDatas;

    private int _endTime;
    private Timer _timer;

    public override void OnInitUIMid()
    {
        _uiMid = new MidDiscountGiftView(view);
    }

    public override void OnCreate(object obj = null)
    {
        _uiMid.listGift.itemRenderer = OnItemRender;
    }

    public override void OnShow(object obj = null)
    {
        UpdateView();
    }

    private void UpdateView(object obj = null)
    {
        var dao = Singleton<DaoManager>.Instance.GetDao(DBName.DiscountGiftDB) as DiscountGiftDao;
        _giftDatas = dao.QueryAllOpend();
        // With no opened gifts, the list count and _endTime keep their previous values.
        if (_giftDatas.Count > 0)
        {
            var item = _giftDatas[0];
            if (item.timetype == EnumTimeType.SeasonDay)
            {
                var startTime = 0;
                var endTime = 0;
                Singleton<TimeManager>.Instance.ConvertActivityOpenTime(item.timetype, item.timevalue, ref startTime, ref endTime);
                _endTime = endTime;
            }
            else
            {
                // Days after server opening are converted to seconds: OpendayEnd 7 gives the open
                // day time plus 604800.
                _endTime = Singleton<TimeManager>.Instance.GetServerOpenDayTime() + item.OpendayEnd * 86400;
                if (item.timetype == EnumTimeType.DateTime)
                {
                    var datetimeStart = 0;
                    var datetimeEnd = 0;
                    Singleton<TimeManager>.Instance.ConvertActivityOpenTime(item.timetype, item.timevalue, ref datetimeStart, ref datetimeEnd);
                    // For date-bound gifts, the earlier of the open-day deadline and the
                    // configured end wins.
                    _endTime = Mathf.Min(_endTime, datetimeEnd);
                }
            }

            _uiMid.listGift.numItems = _giftDatas.Count;
        }
    }

    private void StartTime()
    {
        // Stopping first means a repeated enable replaces the timer rather than adding a second
        // one.
        StopTime();
        _timer = Singleton<TimeManager>.Instance.StartTimer(0, 0.5f, OnTimer);
    }

    private void StopTime()
    {
        if (_timer != null)
        {
            _timer.Stop();
            _timer = null;
        }
    }

    private void OnTimer(float left, bool isEnd)
    {
        // A non-positive end time shows a fixed text instead of a countdown.
        if (_endTime > 0)
        {
            _uiMid.labTime.text = LanguageManager.GetFormat("FestivalQksBox_4", Singleton<TimeManager>.Instance.GetCountdownTime(_endTime));
        }
        else
        {
            _uiMid.labTime.text = LanguageManager.Get("ActivityTxt_1");
        }
    }

    private void OnItemRender(int index, GObject item)
    {
        var com = (GComponent)item;
        // A wrapper is built only for an index not yet cached, so each row component is awakened
        // once.
        if (_giftItems.Count < index + 1)
        {
            var newItem = new DiscountGiftItem();
            newItem.Awake(com);
            newItem.Show();
            _giftItems.Add(newItem);
        }

        _giftItems[index].SetData(_giftDatas[index]);
    }
    
    public override void OnEnable()
    {
        StartTime();
    }

    public override void OnDisable()
    {
        StopTime();
    }

    public override void OnAddUIListener()
    {
        AddListener(UIEventType.DiscountGiftChange, UpdateView);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.DiscountGiftChange, UpdateView);
    }
}
