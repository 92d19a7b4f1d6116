/*
 * Shows a week strip plus morning and afternoon activity grids for the current practice season
 * stage. InitData runs once from OnCreate. It groups the stage's PracticeWeeklyDB rows by
 * DividingLine, with 1 read as morning and 2 as afternoon, and by a zero-based day slot, then
 * sizes each grid to whole weeks. OnShow selects today's tab, reads the week's start timestamp and
 * renders seven date cells.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using NetCmd;

public class WeeklyActivitySubView : UISubViewBase
{
    private MidWeeklyActivitySubView _uiMid;
    private Dictionary<int, Dictionary<int, PracticeWeeklyMeta>> _dicAllWeeklyMetas = new Dictionary<int, Dictionary<int, PracticeWeeklyMeta>>();
    private Dictionary<int, PracticeWeeklyMeta> _activityMorningMetas = new Dictionary<int, PracticeWeeklyMeta>();
    private Dictionary<int, PracticeWeeklyMeta> _activityAfternoonMetas = new Dictionary<int, PracticeWeeklyMeta>();
    private Dictionary<int, PracticeWeeklyMeta> _activityMetas = new Dictionary<int, PracticeWeeklyMeta>();
    private int _curDayIndex;
    private int _timestamp;

    public override void OnInitUIMid()
    {
        _uiMid = new MidWeeklyActivitySubView(view);
    }

    public override void OnCreate(object obj = null)
    {
        _uiMid.list_Date.itemRenderer = OnDateRenderer;
        _uiMid.list_ActivityMorning.itemRenderer = OnActvityRender;
        _uiMid.list_ActivityAfternoon.itemRenderer = OnActvityRender;
        InitData();
    }

    private void InitData()
    {
        List<IMeta> metas = Singleton<DaoManager>.Instance.QueryAll(DBName.PracticeWeeklyDB);
        int curStageId = Singleton<SeasonModel>.Instance.GetCurPracticeId();
        foreach (var meta in metas)
        {
            PracticeWeeklyMeta pMeta = meta as PracticeWeeklyMeta;
            if (pMeta.SeasonStageId == curStageId) {
                int curTimeType = pMeta.DividingLine;
                int weekNum = pMeta.coordinate;
                if (!_dicAllWeeklyMetas.TryGetValue(curTimeType, out var metaDic)) {
                    _dicAllWeeklyMetas[curTimeType] = new Dictionary<int, PracticeWeeklyMeta>();
                }
                // The slot index counts days across weeks from zero: Week 3 with coordinate 2
                // gives 3 + 7 - 1 = 9, the third day of the second week.
                int key = pMeta.Week + (weekNum - 1) * 7 - 1;
                _dicAllWeeklyMetas[curTimeType][key] = pMeta;
            }
        }
        // Grids are padded to full weeks by rounding the row count up to a multiple of seven: 10
        // rows give 14 cells.
        if (_dicAllWeeklyMetas.TryGetValue(1, out _activityMorningMetas)) {
            // OnActvityRender reads _activityMetas for both grids. It holds the afternoon table
            // when one exists, and otherwise the morning one.
            _activityMetas = _activityMorningMetas;
            int morningCount;
            if (_activityMorningMetas.Count % 7 == 0) {
                morningCount = _activityMorningMetas.Count / 7;
            } else {
                morningCount = _activityMorningMetas.Count / 7 + 1;   
            }
            _uiMid.list_ActivityMorning.numItems = morningCount * 7;
        }
        if (_dicAllWeeklyMetas.TryGetValue(2, out _activityAfternoonMetas)) {
            _activityMetas = _activityAfternoonMetas;
            int afterCount;
            if (_activityAfternoonMetas.Count % 7 == 0) {
                afterCount = _activityAfternoonMetas.Count / 7;
            } else {
                afterCount = _activityAfternoonMetas.Count / 7 + 1;   
            }
            _uiMid.list_ActivityAfternoon.numItems = afterCount * 7;   
        }
    }

    public override void OnShow(int pageIdx, object obj = null)
    {
        _curDayIndex = Singleton<TimeManager>.Instance.GetCurWeekDay();
        // A weekday of 0 is treated as day 7, so the tab index runs from 0 to 6.
        if (_curDayIndex == 0) {
            _curDayIndex = 7;
        }
        _uiMid.ctWeek.selectedIndex = _curDayIndex - 1;
        _timestamp = Singleton<TimeManager>.Instance.GetCurrentWeekStartTimestamp();
        _uiMid.list_Date.numItems = 7;
    }

    private void OnDateRenderer(int index, GObject item)
    {
        GComponent cell = item.asCom;
        // cell.data keeps the zero-based index, but the date uses the incremented value, so cell 0
        // shows the week start plus 86400 seconds.
        cell.data = index;
        index++;
        GTextField textDate = cell.GetChild("labDate") as GTextField;
        GTextField labWeek = cell.GetChild("labWeek") as GTextField;
        // FromUnixTimeSeconds yields a zero offset, so the day number and the Weekly_ key from
        // DayOfWeek are both taken in UTC.
        DateTime time = DateTimeOffset.FromUnixTimeSeconds((_timestamp + 86400 * index)).DateTime;
        textDate.text = time.Day.ToString();
        labWeek.text = LanguageManager.Get($"Weekly_{(int)time.DayOfWeek}");
    }

    private void OnActvityRender(int index, GObject item)
    {
        GComponent cell = item.asCom;
        GTextField labTime = cell.GetChild("labTime") as GTextField;
        GTextField labDuration = cell.GetChild("labDuration") as GTextField;
        GTextField labActivity = cell.GetChild("labActivity") as GTextField;
        // Slots with no config row are left unfilled and get no click handler; a filled slot opens
        // DailyDetailView with its meta.
        if (_activityMetas.TryGetValue(index, out var meta)) {
            labTime.text = meta.OPTime;
            labDuration.text = $"{meta.Duration}h";
            labActivity.text = meta.ActName;
            cell.onClick.Set(delegate() {
                MonoSingleton<UIMgr>.Instance.ShowPanel(UIDefine.DailyDetailView,0,false,meta,true,false);
            });
        }
    }
}
