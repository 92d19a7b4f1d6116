/*
 * Shows one weekday's activities from the weekly table for the current practice stage, with that
 * day's date, the selected entry's description and rewards, and buttons to book or cancel each
 * entry. OnCreate groups the table once by Week; OnShow, when given a meta, selects its day and
 * row; UpdateView fills the list for _curIndex, builds the current week's seven dates and calls
 * UpdateDetail, which follows the list's selected row. The previous and next day buttons step
 * _curIndex within 1 to 7 and redraw.
 */
using DG.Tweening;
using FairyGUI;
using System;
using System.Collections.Generic;

public class DailyDetailView : UIPanelBase
{
    /// <summary>
    /// Filled once in OnCreate; keyed by Week, with entries in table order.
    /// </summary>
    private Dictionary<int, List<PracticeWeeklyMeta>> _dicAllWeeklyMetas = new Dictionary<int, List<PracticeWeeklyMeta>>();
    private List<PracticeWeeklyMeta> _curWeeklyMetas = new List<PracticeWeeklyMeta>();

    /// <summary>
    /// Seven formatted dates from Monday to Sunday; _curIndex - 1 picks the shown day.
    /// </summary>
    private List<string> _curWeekDate = new List<string>();

    private MidDailyDetailView _uiMid;
    /// <summary>
    /// Weekday with Sunday mapped to 7, so values run from 1 to 7.
    /// </summary>
    private int _curDayIndex;
    /// <summary>
    /// Day being shown, 1 for Monday through 7 for Sunday, kept in that range by the day buttons.
    /// </summary>
    private int _curIndex;
    private string[] _rewardArry;
    private GTextField labDes = new GTextField();
    /// <summary>
    /// Row to select; UpdateView limits it to the shown day's row count.
    /// </summary>
    private int _curSelectedIndex;

    public override void OnInitUIMid()
    {
        _uiMid = new MidDailyDetailView(view);
    }
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        InitBtnClose(_uiMid.btnClose);
        InitData();

        _uiMid.list_Reservation.itemRenderer = OnActivityRender;
        _uiMid.list_Reservation.onClickItem.Set(OnClickItem);

        _uiMid.list_Reward.itemRenderer = OnRewardItemRender;
        _uiMid.btnLastDay.onClick.Set(OnClickLastDay);
        _uiMid.btnNextDay.onClick.Set(OnClickNextDay);
        labDes = _uiMid.labDesCom.GetChild("labDes") as GTextField;
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        _curDayIndex = Singleton<TimeManager>.Instance.GetCurWeekDay();
        // 0 is treated as Sunday and moved to the end of the week.
        if (_curDayIndex == 0)
        {
            _curDayIndex = 7;
        }

        // Without an argument nothing is redrawn. A given meta's Week must be a key of the
        // dictionary, or the lookup throws.
        if (obj != null)
        {
            PracticeWeeklyMeta meta = obj as PracticeWeeklyMeta;
            _curIndex = meta.Week;
            _curSelectedIndex = _dicAllWeeklyMetas[meta.Week].IndexOf(meta);
            UpdateView();
        }
    }

    public void InitData()
    {
        // Keeps only rows whose SeasonStageId matches the current practice id and groups them by
        // Week.
        List<IMeta> timeMetas = Singleton< DaoManager>.Instance.QueryAll(DBName.PracticeWeeklyDB);
        int path = Singleton<SeasonModel>.Instance.GetCurPracticeId();
        foreach (IMeta timeMeta in timeMetas)
        {
            PracticeWeeklyMeta meta =timeMeta as PracticeWeeklyMeta;
            if (meta.SeasonStageId==path)
            {
                int week = meta.Week;
                if (!_dicAllWeeklyMetas.TryGetValue(week,out var list))
                {
                    _dicAllWeeklyMetas[week] = new List<PracticeWeeklyMeta>();
                }
                _dicAllWeeklyMetas[week].Add(meta);
            }
        }
    }

    public void UpdateView(object obj = null)
    {
        // When the day has no entries, the list is emptied.
        if (_dicAllWeeklyMetas.TryGetValue(_curIndex,out _curWeeklyMetas))
        {
            _uiMid.list_Reservation.numItems = _curWeeklyMetas.Count;
        }
        else
        {
            _curWeeklyMetas = new List<PracticeWeeklyMeta>();
            _uiMid.list_Reservation.numItems = 0;
        }
        // The selected row position carries over when switching days, limited to the new day's rows.
        if (_curWeeklyMetas.Count > 0)
        {
            _curSelectedIndex = Math.Min(_curSelectedIndex, _curWeeklyMetas.Count - 1);
            _uiMid.list_Reservation.selectedIndex = _curSelectedIndex;
            _uiMid.list_Reservation.ScrollToView(_curSelectedIndex);
        }

        _curWeekDate.Clear();
        // The server time in seconds becomes a UTC date and time. Subtracting (day - 1) days gives
        // Monday: a Wednesday (3) moves back 2 days, and a Sunday (7) moves back 6.
        DateTime today = DateTimeOffset.FromUnixTimeSeconds(Singleton<TimeManager>.Instance.ServerTimeSecInt).DateTime;
        int dayOfWeek = today.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)today.DayOfWeek;
        DateTime monday = today.AddDays(-dayOfWeek + (int)DayOfWeek.Monday);

        string format = LanguageManager.Get("DailyDetail_1");
        for (int i = 0; i < 7; i++)
        {
            DateTime currentDate = monday.AddDays(i);
            // The date format comes from the language table and is applied with the invariant
            // culture.
            string dateString = currentDate.ToString(format, GlobalVar.invariantCulture);
            _curWeekDate.Add(dateString);
        }
        _uiMid.labDate.text = _curWeekDate[_curIndex - 1];

        _uiMid.labTip.text = "";

        UpdateDetail();
    }
    public void OnClickItem(EventContext context)
    {
        UpdateDetail();
        context.StopPropagation();
    }
    public void UpdateDetail()
    {
        // The list's selected index is used as the position in the current day's entries; out of
        // range clears the description and rewards.
        int activityId = _uiMid.list_Reservation.selectedIndex;
        if (activityId < 0 || activityId >= _curWeeklyMetas.Count)
        {
            labDes.text = "";
            _uiMid.list_Reward.numItems = 0;
            return;
        }
        PracticeWeeklyMeta meta = _curWeeklyMetas[activityId];
        labDes.text = meta.Introduce;
        // Entries use "id:count" separated by ';', as read by OnRewardItemRender.
        _rewardArry = meta.Award.Split(';');
        _uiMid.list_Reward.numItems = _rewardArry.Length;
    }


    public void OnClickNextDay()
    {
        if (_curIndex < 7)
        {
            _curIndex += 1;
            UpdateView();
        }
    }
    public void OnClickLastDay()
    {
        if (_curIndex > 1)
        {
            _curIndex -= 1;
            UpdateView();
        }
    }

    /// <summary>
    /// The state controller is always set to 3. The item's data holds its meta, and the buttons
    /// book or cancel by the meta's IDX.
    /// </summary>
    void OnActivityRender(int index, GObject item)
    {
        GComponent com = item.asCom;
        Controller ctState = com.GetController("ctState");
        GTextField labTitle = com.GetChild("labTitle") as GTextField;
        GTextField labTime = com.GetChild("labTime") as GTextField;
        GTextField labDuration = com.GetChild("labDuration") as GTextField;
        GButton btnReservation = com.GetChild("btnReservation") as GButton;
        GButton btnReserved = com.GetChild("btnReserved") as GButton;
        GLoader icon = com.GetChild("icon") as GLoader;

        PracticeWeeklyMeta meta = _curWeeklyMetas[index];
        com.data = meta;
        icon.icon = Singleton<FunOpenModule>.Instance.GetIconImg(meta.IconBG);
        labTitle.text = meta.ActName;
        labTime.text = meta.OPTime+"-"+meta.EDTime;
        labDuration.text = meta.Duration + "h";
        ctState.selectedIndex = 3;
        
        btnReservation.onClick.Set(() =>
        {
            Singleton<DailyActivitiesModule>.Instance.SendActivityBook(meta.IDX);
        });

        btnReserved.onClick.Set(() =>
        {
            Singleton<DailyActivitiesModule>.Instance.SendCancelActivityBook(meta.IDX);
        });
    }

    void OnRewardItemRender(int index, GObject item)
    {
        GComponent com = item.asCom;
        com.data = index;
        // Each entry is "id:count", e.g. "1001:5" gives item 1001 with count 5.
        string[] itemArr = _rewardArry[index].Split(':');
        int itemId = Convert.ToInt32(itemArr[0]);
        int itemCount = Convert.ToInt32(itemArr[1]);
        (com.GetChild("itemCom") as CommonItemCom).SetData(itemId, itemCount);
        com.onClick.Set(() =>
        {
            Singleton<ToolManager>.Instance.ShowItemTip(itemId);
        });
    }

    public override void OnHide()
    {

    }

    public override void OnAddUIListener()
    {
        // A refresh redraws the whole view, keeping the current day and the selected row.
        AddListener(UIEventType.REFRESH_ACTIVITYDAILYG, UpdateView);
    }

    public override void OnRemoveUIListener()
    {
        RemoveListener(UIEventType.REFRESH_ACTIVITYDAILYG, UpdateView);
    }
}
