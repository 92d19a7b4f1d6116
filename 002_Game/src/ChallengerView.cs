/*
 * Entry panel for the challenger fortress. OnShow loads the current control config and its
 * fortress record, then formats the weekly settlement time, the open weekdays and the cross-server
 * group tip. OnUpdate runs OnTimer at most every 0.5 s, and OnTimer asks GetTimeSec for the next
 * window start or the current window end. GetTimeSec also sets _isLimitOpen, which decides whether
 * the enter button sends a request.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using FairyGUI;

public class ChallengerView : UIPanelBase
{
    private MidChallengerView _uiMid;
    private CommmonBgCom _commmonBgCom;
    /// <summary>
    /// Written only by GetTimeSec; true while the current time is inside an open window.
    /// </summary>
    private bool _isLimitOpen;
    /// <summary>
    /// Reset to 0 in OnShow so the first OnUpdate after showing runs OnTimer at once.
    /// </summary>
    private double _lastUpdataTime = 0;
    private ChallengerFortressControlMeta _controlMeta;
    private ChallengerFortressMeta _fortressMeta;

    public override void OnInitUIMid()
    {
        _uiMid = new MidChallengerView(view);
    }
    public override void OnCreate(object obj = null)
    {
        InitMaskLayer();
        _commmonBgCom = _uiMid.imgBg as CommmonBgCom;
        _commmonBgCom.Init(this);
        _commmonBgCom.InitBtnClose();
        _uiMid.btnEnter.onClick.Add(OnClickEnter);
        _uiMid.btnRank.onClick.Add(OnClickRank);
        _uiMid.btnTips.onClick.Add(OnClickTips);

        _uiMid.imgBg2.url = "UI/AABigPic/challengerbg.png";
        GlobalTextMeta globalTextMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalTextDB, "challenger_tips2") as GlobalTextMeta;
        _uiMid.tips2.title = globalTextMeta.TalkShow;
    }

    public override void OnShow(object obj = null)
    {
        _lastUpdataTime = 0;
        _controlMeta = Singleton<ChallengerModel>.Instance.GetChallengerFortressControlCfg();
        _fortressMeta = Singleton<DaoManager>.Instance.Query(DBName.ChallengerFortressDB, _controlMeta.ID) as ChallengerFortressMeta;
        // WeekRank holds a config weekday, an hour and a seconds offset. Day 7 becomes 0 before
        // building the Time_WeekDay key; for example [7, 21, 1800] uses Time_WeekDay_0 and
        // 21*3600+1800 = 77400 s.
        int week = _controlMeta.WeekRank[0];
        if (week == 7)
        {
            week = 0;
        }
        _uiMid.resultAward.text = LanguageManager.GetFormat("Challenger_1",
            LanguageManager.Get(string.Format("Time_WeekDay_{0}", week)),
            Singleton<TimeManager>.Instance.ConvertSecToTimeStr(_controlMeta.WeekRank[1] * 3600 + _controlMeta.WeekRank[2], false, "HH:mm:ss", "mm:ss", "mm:ss"));
        string openTime = "";
        // Open weekdays are mapped the same way and joined with commas, with no comma after the
        // last one.
        for (int i = 0; i < _controlMeta.OpenWeek.Count; i++)
        {
            week = _controlMeta.OpenWeek[i];
            if (week == 7)
            {
                week = 0;
            }
            openTime += LanguageManager.Get(string.Format("Time_WeekDay_{0}", week));
            if (i != _controlMeta.OpenWeek.Count - 1)
            {
                openTime += ",";
            }
        }
        _uiMid.openTips2.text = LanguageManager.GetFormat("Challenger_2", Singleton<SeasonModel>.Instance.GetCurSeason());
        _uiMid.openTips.text = LanguageManager.GetFormat("Challenger_3", openTime);
        UpdataKFC();
    }

    private void UpdataKFC()
    {
        // A server with no config gets an empty tip.
        kfConfigMeta config = Singleton<DaoManager>.Instance.Query(DBName.kfConfigDB, Singleton<HeroModel>.Instance.ServerId, false) as kfConfigMeta;
        if (null == config)
        {
            _uiMid.serverTips.text = string.Empty;
            return;
        }
        GlobalTextMeta textMeta = Singleton<DaoManager>.Instance.Query(DBName.GlobalTextDB, "MonsterInvade_Tip1") as GlobalTextMeta;
        string zoneAreaName = "";
        // Ids in a group are joined with "-" and groups with ","; for example [[1,2],[3]] gives
        // "A-B,C". An id with no name record adds nothing but keeps its separator.
        for (int j = 0; j < config.ZoneArea.Count; j++)
        {
            if (j > 0)
            {
                zoneAreaName += ",";
            }
            List<int> areaId = config.ZoneArea[j];
            string serName = "";
            for (int k = 0; k < areaId.Count; k++)
            {
                int curZone = areaId[k];
                if (k > 0)
                {
                    serName += "-";
                }
                KfSeverNameMeta kf = Singleton<DaoManager>.Instance.Query(DBName.KfSeverNameDB, curZone) as KfSeverNameMeta;
                if (kf != null)
                {
                    serName += kf.Display;
                }
            }
            zoneAreaName += serName;
        }
        _uiMid.serverTips.text = LanguageManager.GetFormat("NewMonsterInvade9", zoneAreaName);
    }

    public override void OnUpdate()
    {
        // Limits OnTimer to one run per half second of server time.
        if (Singleton<TimeManager>.Instance.ServerTimeSecDouble - _lastUpdataTime < 0.5)
        {
            return;
        }
        _lastUpdataTime = Singleton<TimeManager>.Instance.ServerTimeSecDouble;
        OnTimer();
    }

    private void OnTimer()
    {
        TimeManager tm = Singleton<TimeManager>.Instance;
        int nowTime = tm.ServerTimeSecInt;
        // A GetTimeSec result of 0 makes cT negative, which clears the countdown text.
        int cT = GetTimeSec() - nowTime;
        if (cT > 0)
        {
            if (_isLimitOpen)
            {
                _uiMid.countTimeText.text = LanguageManager.GetFormat("TowerTitle_12", tm.ConvertSecToTimeStr(cT, false, "HH:mm:ss", "mm:ss", "mm:ss"));
            }       
            else
            {
                _uiMid.countTimeText.text = LanguageManager.GetFormat("TowerTitle_6", tm.ConvertSecToTimeStr(cT, false, "HH:mm:ss", "mm:ss", "mm:ss"));
            }
        }  
        else
        {
            _uiMid.countTimeText.text = "";
        }
    }

    /// <summary>
    /// Converts today's weekday so that 0 becomes 7, then scans OpenWeek in list order plus one
    /// extra entry, the first open day plus 7, which stands for next week. For the first day not
    /// before today, each OpenOclock time in order gives a window of StageTime[0] seconds. Being
    /// inside a window returns its end and sets _isLimitOpen true; being before a start returns
    /// that start and sets it false. Returns 0 when nothing matches, which leaves _isLimitOpen
    /// unchanged.
    /// </summary>
    public int GetTimeSec()
    {
        if (_controlMeta == null)
        {
            return 0;
        }
        int endTimestamp = 0;
        int week = Singleton<TimeManager>.Instance.GetCurWeekDay();
        if (week == 0)
        {
            week = 7;
        }
        string[] times = _controlMeta.OpenOclock;
        int curTime = Singleton<TimeManager>.Instance.ServerTimeSecInt;
        for(int i = 0; i < _controlMeta.OpenWeek.Count + 1; i++)
        {
            int curWeek;
            if (i < _controlMeta.OpenWeek.Count)
            {
                curWeek = _controlMeta.OpenWeek[i];
            }
            else
            {
                curWeek = _controlMeta.OpenWeek[0] + 7;
            }
            if (curWeek == week || week < curWeek)
            {
                // A config day d starts (d-1)*86400 s after the current week's start; day 8, the
                // wrap entry, lands 7 days after day 1. For example, on day 3 with OpenWeek [2,4],
                // day 2 is skipped and day 4 starts 259200 s in.
                endTimestamp = Singleton<TimeManager>.Instance.GetCurrentWeekStartTimestamp() + (curWeek - 1) * 86400;
                for (int j = 0; j < times.Length; j++)
                {
                    int startStamp = endTimestamp + Singleton<TimeManager>.Instance.ConvertStringTimeToSecond(times[j]);
                    int endStamp = startStamp + _fortressMeta.StageTime[0];

                    if (curTime >= startStamp && curTime < endStamp)
                    {
                        _isLimitOpen = true;
                        return endStamp;
                    }
                    else if (curTime < startStamp)
                    {
                        _isLimitOpen = false;
                        return startStamp;
                    }
                }
            }            
        }
        return 0;

    }

    /// <summary>
    /// Shows a tip instead of entering when no window is open; otherwise the request is sent only
    /// after the player confirms.
    /// </summary>
    private void OnClickEnter()
    {
        if (!_isLimitOpen)
        {
            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Global_NoneActivity");
            return;
        }
        Singleton<ToolManager>.Instance.ShowCheck("", LanguageManager.Get("Challenger_5"), ()=>
        {
            Singleton<ChallengerModule>.Instance.SendChallengerFortressEnter();
        });
    }
    private void OnClickRank(EventContext context)
    {
        Singleton<ChallengerModel>.Instance.ShowRankUI(1);
    }

    private void OnClickTips(EventContext context)
    {
        Singleton<ToolManager>.Instance.ShowInterfaceHelpById("challenger_tips", null, "", "", false);
    }

}
