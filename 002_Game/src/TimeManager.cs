/*
 * Keeps a running server clock and turns server timestamps into day counts, countdowns, localized
 * text and activity open windows. SetServerTime stores a server timestamp together with the local
 * real-time clock reading at that moment. ServerTimeSecDouble and ServerTimeSecInt add the real
 * time elapsed since then, caching the result until OnUpdate or the next SetServerTime clears the
 * per-frame flag. OnUpdate must be called every frame. It clears that flag, checks every 300th
 * frame for a change in the open-server day count (which broadcasts OnDayChange and shows a quit
 * prompt), and advances and prunes the registered timers. Calendar math shifts UTC seconds by the
 * shared _serverTimeZoneSec offset, and daily resets fall at 05:00 server time rather than
 * midnight.
 */
using GameFramework;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared through Singleton, so the synced clock, time zone, open-server data and timer list are
/// the same for every caller.
/// </summary>
public class TimeManager : Singleton<TimeManager>
{
    /// <summary>
    /// Server time in seconds as of the last SetServerTime. Zero or less means no sync yet, and the
    /// clock getters then leave their cached values untouched.
    /// </summary>
    private double _serverTimeFromServerSync = 0; //从服务器同步的时间
    /// <summary>
    /// Time.realtimeSinceStartup captured at sync. The gap between it and the current reading is
    /// the time added to the synced server time.
    /// </summary>
    private float _timeWhenSyncServerTime; //本地同步服务器时间的时间点
    /// <summary>
    /// Set when the clock has been computed this frame. OnUpdate and SetServerTime clear it.
    /// </summary>
    private bool _isGetServerTimeCurFrame; //是否在本帧获取过ServerTimeSec
    private double _serverTimeSecDouble; //当前服务器时间(秒 double)
    private int _serverTimeSecInt; //当前服务器时间(秒 int)    

    /// <summary>
    /// Timers that OnUpdate advances. Finished timers are removed after their update.
    /// </summary>
    List<Timer> listTimers = new List<Timer>();

    /// <summary>
    /// 5 * 3600 = 18000 seconds after server midnight, the daily reset point added in several day
    /// calculations.
    /// </summary>
    public const int SERVER_TIME_RESET = 5 * 60 * 60; //服务器5点刷新
    /// <summary>
    /// 开服当天时间戳(0点)
    /// </summary>
    private int _serverOpenTimeSecInt = 0;
    /// <summary>
    /// Days since opening, rounded up. It is set by SetServerOpenTimeByStr and kept current by
    /// UpdateTime.
    /// </summary>
    private int _serverOpenDays = 0;

    public override void Dispose()
    {
    }

    #region ServerTimeSec

    public double ServerTimeSecDouble
    {
        get
        {
            // Recomputes at most once per frame, so every read within one frame returns the same
            // value.
            UpdateCurServerTime();
            return _serverTimeSecDouble;
        }
    }

    public int ServerTimeSecInt
    {
        get
        {
            UpdateCurServerTime();
            return _serverTimeSecInt;
        }
    }
    #endregion

    //服务器的区域时区
    private static int _serverTimeZoneSec = 8 * 60 * 60;
    /// <summary>
    /// Defaults to 8 * 3600 = 28800 seconds. It is static, so a value set by SetServerTime is kept
    /// for all later conversions.
    /// </summary>
    public int serverTimeZoneSec { get { return _serverTimeZoneSec; } }

    public override void Init()
    {
        //初始化
        UpdateTime();
    }

    //固定1970-1-1
    private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);


    //设置服务器时间
    //服务器发过来的时间有可能为0，先记录，根据客户端刷新时间补充时间
    /// <summary>
    /// 设置服务器时间
    /// </summary>
    /// <param name="timestamp">服务器返回的时间戳(毫秒)</param>
    /// <param name="timeZoneOffset">服务器时间戳时间区时间偏移（秒）</param>
    public void SetServerTime(ulong timestamp, int timeZoneOffset = int.MinValue)
    {
        // int.MinValue is the sentinel meaning the server sent no offset. In that case the offset
        // already in use is kept.
        Logger.LogDebug(string.Format("timeZoneOffset:{0}", timeZoneOffset));

        if (timeZoneOffset != int.MinValue) // 不为int.MinValue表明服务器有下发时区值，这时通过服务器返回补时区值
        {
            _serverTimeZoneSec = timeZoneOffset;
        }

        // Milliseconds become fractional seconds, e.g. 5000500 ms gives 5000.5 s.
        _serverTimeFromServerSync = timestamp / 1000.0;

        // Pairs the server time with the local real-time clock. Later reads add the real seconds
        // elapsed since this point.
        _timeWhenSyncServerTime = Time.realtimeSinceStartup;

        // Forces the next clock read to use the new sync point instead of a value cached earlier
        // in this frame.
        _isGetServerTimeCurFrame = false;
    }

    /// <summary>
    /// 设置开启服务器的时间
    /// </summary>
    public void SetServerOpenTimeByStr(string timeStr)
    {
        // Only the date part before the first space is used. The stamp is 05:00 of that day in
        // server time, because byDayReset is true.
        _serverOpenTimeSecInt = ConvertDateStringToTimestamp(timeStr.Split(" ")[0], true);
        // Ceiling division. Exactly at the open stamp the count is (0 + 86399) / 86400 = 0, one
        // second later it is 1, and at open + 86401 it is 2. The clock must already be synced,
        // otherwise ServerTimeSecInt returns its cached value, which starts at 0.
        _serverOpenDays = (ServerTimeSecInt - _serverOpenTimeSecInt + 86400 - 1) / 86400;
    }

    /// <summary>
    /// 获取开服天数
    /// </summary>
    public int GetServerOpenDayCount()
    {
        return _serverOpenDays;
    }

    /// <summary>
    /// 获取当天开服时间信息
    /// </summary>
    public int GetServerOpenDayTime()
    {
        return _serverOpenTimeSecInt;
    }

    private void UpdateCurServerTime()
    {
        if (_isGetServerTimeCurFrame)
            return;

        if (_serverTimeFromServerSync <= 0)
            return; //没同步过服务器时间

        // Example: sync at real time 100.0 with server time 5000.5, read at real time 103.2,
        // giving 5003.7, truncated to 5003 for the int value.
        _serverTimeSecDouble = Time.realtimeSinceStartup - _timeWhenSyncServerTime + _serverTimeFromServerSync;
        _serverTimeSecInt = (int)_serverTimeSecDouble;

        _isGetServerTimeCurFrame = true;
    }

    /// <summary>
    /// 逻辑update
    /// </summary>
    public void OnUpdate(float deltaTime)
    {
        // Cleared first so that the day check below and all reads this frame get a fresh clock
        // value.
        _isGetServerTimeCurFrame = false;
        UpdateTime();

        //检查Timer
        for (int i = listTimers.Count - 1; i >= 0; --i)
        {
            listTimers[i].OnUpdate(deltaTime);
            if (listTimers[i].IsOver())
            {
                listTimers.RemoveAt(i);
            }
        }
    }

    private void UpdateTime()
    {
        // Before the first sync there is no meaningful server time, so the day check is skipped.
        // This includes the call from Init.
        if (_serverTimeFromServerSync <= 0)
            return;
        // At 60 frames per second, every 300th frame is about every 5 seconds.
        if (Time.frameCount % 300 == 0)//每5秒判断一次
        {
            // Same ceiling formula as SetServerOpenTimeByStr. Because the open stamp sits at
            // 05:00, the count changes at each 05:00 server time.
            int curDayCount = (ServerTimeSecInt - _serverOpenTimeSecInt + 86400 - 1) / 86400;
            if (curDayCount != _serverOpenDays)
            {
                _serverOpenDays = curDayCount;
                MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.OnDayChange, null);
                // After the day-change broadcast, the player gets an OK/Cancel prompt whose OK
                // action quits the game.
                Singleton<ToolManager>.Instance.ShowCheck(
                    "",
                    LanguageManager.Get("Login_13"),
                    () =>
                    {
                        Singleton<GameModule>.Instance.QuitGame();
                    }, null,
                    UIParamTipCheck.CtType.OkAndCancel, "", "", 0, UIParamTipCheck.KeepType.Cancel, "", 0, "", null, null);
            }
        }
    }

    //取服务器当前的具体日期时间
    public DateTime GetServerDataTime()
    {
        var dateTime = UnixEpoch;
        // Adding the zone offset makes the UTC-kind DateTime's fields read as server wall-clock
        // time.
        dateTime = dateTime.AddSeconds(_serverTimeZoneSec);//dotnet要求使用UTC时间戳加上时区差
        return dateTime.AddSeconds(ServerTimeSecInt);
    }

    /// <summary>
    /// 获取今日已过去多少秒
    /// </summary>
    /// <returns></returns>
    public int GetTodayTimeSecond()
    {
        // Seconds since server-zone midnight. Example: with an 8-hour zone and 20:00 UTC, (72000 +
        // 28800) % 86400 = 14400, which is 04:00 server time.
        var todayTime = (ServerTimeSecInt + _serverTimeZoneSec) % 86400;
        return todayTime;
    }

    /// <summary>
    /// 获取今日0点的时间戳（秒）
    /// </summary>
    /// <returns></returns>
    public int GetServerTodayStartStamp()
    {
        // Server-zone midnight of the current day as a Unix timestamp.
        return ServerTimeSecInt - GetTodayTimeSecond();
    }

    /// <summary>
    /// 获取今日刷新点的时间戳
    /// </summary>
    /// <returns></returns>
    public int GerServerTodayResetTime()
    {
        // Today's 05:00 server time. Before 05:00 this stamp is still ahead.
        return GetServerTodayStartStamp() + SERVER_TIME_RESET;
    }

    /// <summary>
    /// 获取距离次日后数据刷新剩余的时间
    /// </summary>
    /// <returns></returns>
    public int GetServerToNextDayTime()
    {
        // Targets the next 05:00 reset: today's before 05:00 (at 03:00 it is 2 hours), tomorrow's
        // from 05:00 on.
        int resetTime = GerServerTodayResetTime();
        if (ServerTimeSecInt >= resetTime)
        {
            resetTime += 86400;
        }
        return resetTime - ServerTimeSecInt;
    }

    /// <summary>
    /// 获取当前周时间
    /// </summary>
    /// <returns></returns>
    public int GetCurWeekDay()
    {
        // DayOfWeek numbering: Sunday is 0 and Saturday is 6.
        return (int)GetServerDataTime().DayOfWeek;
    }

    /// <summary>
    /// 获取周的语言
    /// </summary>
    /// <param name="weekday">1~7</param>
    /// <returns></returns>
    public string GetWeekDayStr(int weekday)
    {
        return LanguageManager.Get(string.Format("Time_WeekDay_{0}", weekday));
    }

    /// <summary>
    /// 获取本周(周一作为本周第一天)周一开始的时间戳
    /// </summary>
    /// <returns></returns>
    public int GetCurrentWeekStartTimestamp()
    {
        DateTime currentServerTime = GetServerDataTime();
        // Shifts the numbering so Monday is 0: Monday 1 gives 0, Saturday 6 gives 5, Sunday 0
        // gives (7 - 1) % 7 = 6.
        int weekDay = (7 + ((int)currentServerTime.DayOfWeek - 1)) % 7;
        // Monday at server midnight, not at the 05:00 reset.
        return GetServerTodayStartStamp() - weekDay * 86400;
    }

    /// <summary>
    /// 获取服务器时间
    /// </summary>
    /// <param name="timeFormat"></param>
    /// <returns></returns>
    public string GetServerTimeStr(string timeFormat = "yyyy-MM-dd HH:mm:ss")
    {
        return ConvertToDateTimeStr(ServerTimeSecInt, timeFormat);
    }

    /// <summary>
    /// 获取服务器时间字符串, 日期和具体时间
    /// </summary>
    /// <returns></returns>
    public (string date, string time) GetServerDateAndTimeStr()
    {
        // FromUnixTimeSeconds(...).DateTime carries UTC clock fields, and ConvertToServerZoneDate
        // then moves them to server time.
        var dateTimeNow = DateTimeOffset.FromUnixTimeSeconds(ServerTimeSecInt).DateTime;
        dateTimeNow = ConvertToServerZoneDate(dateTimeNow);

        using var _ = zstring.Block();
        var date = (zstring)dateTimeNow.ToString("yyyy-MM-dd");
        var time = (zstring)dateTimeNow.ToString("HH:mm:ss");
        return ((string)date, (string)time);
    }

    /// <summary>
    /// 获取时间
    /// </summary>
    /// <param name="second"></param>
    /// <param name="timeFormat">yyyy-MM-dd HH:mm:ss</param>
    /// <returns></returns>
    public string GetTimeStrFormat(int second, string timeFormat = "yyyy-MM-dd HH:mm:ss")
    {
        return ConvertToDateTimeStr(second, timeFormat);
    }

    #region 计时器

    /// <summary>
    /// Adds the timer only if it is not already in the list, so repeated calls never register it
    /// twice.
    /// </summary>
    public void ReSetTimer(Timer timer)
    {
        var index = listTimers.IndexOf(timer);
        if (index == -1)
        {
            listTimers.Add(timer);
        }
        timer.ReTimer();
    }

    /// <summary>
    /// 开启个倒计时器
    /// </summary>
    /// <param name="_leftTime">倒计时到 nil 一共有的时间</param>
    /// <param name="_interval">计时器 update 的间隔时间</param>
    /// <param name="_func">每次 update 都会回调，回调参数 ( float ) leftTime ( bool ) BSTimeOver => 回调携带到目前为止计时器用掉的秒数，用掉的秒数是否大于倒计时一共有的时间 --- StartTimer( _leftTime, _interval, _func, _autoStart, _tag )</param>
    /// <param name="_autoStart">default true; 默认自动开始</param>
    /// <param name="_tag">计时器标签 default ""; --- StartTimer( _leftTime, _interval, _func, _autoStart, _tag )</param>
    public Timer StartTimer(double _leftTime, float _interval, Action<float, bool> _func, bool _autoStart = true, string _tag = "")
    {
        // The timer is registered even when not started. OnUpdate updates it until IsOver reports
        // true.
        var timer = new Timer(_leftTime, _interval, _func, _tag);
        listTimers.Add(timer);
        if (_autoStart)
        {
            timer.Start();
        }
        return timer;
    }

    public Timer DelayDoByFrame(int frame, Action act)
    {
        // Assumes 1/60 s per frame. For example, 30 frames becomes about 0.5 seconds.
        var time = frame * 0.01666667f;
        return DelayDoByTime(time, act);
    }

    public Timer DelayDoByTime(float time, Action act)
    {
        // Ticks every 0.01 s and runs act only on the callback where isOver is true.
        return StartTimer(time, 0.01f, (leftTime, isOver) =>
        {
            if (isOver)
            {
                act?.Invoke();
            }
        });
    }

    #endregion

    /// <summary>
    /// 获取友好的时间信息
    /// </summary>
    /// <param name="time">时间戳</param>
    /// <returns></returns>
    public string GetLeaveTime(int time)
    {
        // Elapsed seconds since the given stamp. The largest whole unit among days, hours and
        // minutes is shown.
        int leftTime = ServerTimeSecInt - time;
        int current = leftTime / 86400;
        if (current > 0)
        {
            return LanguageManager.GetFormat("LeaveTime_3", current.ToString());
        }
        current = leftTime / 3600;
        if (current > 0)
        {
            return LanguageManager.GetFormat("LeaveTime_2", current.ToString());
        }
        current = leftTime / 60;
        if (current > 0)
        {
            return LanguageManager.GetFormat("LeaveTime_1", current.ToString());
        }
        // Under a minute, or a stamp in the future, is reported as 1 minute.
        return LanguageManager.GetFormat("LeaveTime_1", 1.ToString());
    }

    /// <summary>
    /// 转换带-的日期到服务器时间
    /// </summary>
    /// <param name="dateStr"></param>
    /// <returns></returns>
    public int ConvertDateStrToStamp(string dateStr)
    {
        // Midnight in server time, without the 05:00 shift.
        return ConvertDateStringToTimestamp(dateStr, false);//转换的时候不关心是否具体天内
    }

    /// <summary>
    /// 转换带-的日期到服务器时间
    /// </summary>
    /// <param name="dateStr"></param>
    /// <returns></returns>
    public int ConvertDateStringToTimestamp(string dateStr, bool byDayReset = true)
    {
        // The parser reads fixed character positions, so the string must start with a four-digit
        // year followed by a separator.
        ParseDateAndTimeFromDateString(dateStr, out int year, out int month, out int day, out int hour, out int minute, out int second);

        // 创建 DateTime 对象
        DateTime date = new DateTime(year, month, day, hour, minute, second, DateTimeKind.Utc); // 使用 UTC 时间kind更有效，utc时区与local时区差异可以通过_serverTimeZoneSec来弥补

        // 将 DateTime 对象转换为时间戳
        int timestamp = (int)((DateTimeOffset)date).ToUnixTimeSeconds();
        // The UTC-kind fields are server wall-clock values. Subtracting the zone offset gives the
        // real instant. With an 8-hour zone, server midnight is 28800 seconds earlier than UTC
        // midnight of the same date.
        timestamp -= _serverTimeZoneSec; //date是UTC kind的，服务器时间戳是需要dateTime没有变kind前
        if (byDayReset)
        {
            // Moves the stamp to 05:00 of that day, matching the daily reset point. Any time of
            // day in the string is also shifted.
            timestamp += SERVER_TIME_RESET;//是服务器时间需要把时间归整到某日的5点,这样显示天次下一天的5点就会随之改变
        }

        return timestamp;
    }

    /// <summary>
    /// 解析日期字符串到年月日时分秒
    /// </summary>
    /// <param name="dateStr">YYYY-MM-DD HH:mm:ss</param>
    private void ParseDateAndTimeFromDateString(string dateStr, out int year, out int month, out int day, out int hour, out int minute, out int second)
    {
        // 获取日期
        // 获取时间
        var lastLineIndex = dateStr.LastIndexOf('-');
        var firstSpaceIndex = dateStr.IndexOf(' ');
        // Subtracting 48, the code of '0', turns each digit character into its value.
        year = (dateStr[0] - 48) * 1000 +
               (dateStr[1] - 48) * 100 +
               (dateStr[2] - 48) * 10 +
               (dateStr[3] - 48);

        int curPosInStr = 5;
        // The last '-' falls at index 6 for a one-digit month and at index 7 for a two-digit
        // month. The day then starts at index 7 or 8.
        if (lastLineIndex - curPosInStr == 1)
        {
            month = (dateStr[curPosInStr] - 48);
            curPosInStr = curPosInStr + 2;
        }
        else
        {
            month = (dateStr[curPosInStr] - 48) * 10 +
            (dateStr[curPosInStr + 1] - 48);
            curPosInStr = curPosInStr + 3;
        }

        // The day has one digit when it is the last character (no time part) or is followed
        // directly by the space.
        if ((firstSpaceIndex == -1 && dateStr.Length - curPosInStr == 1) ||
            (firstSpaceIndex >= 0 && firstSpaceIndex - curPosInStr == 1))
        {
            day = (dateStr[curPosInStr] - 48);
            curPosInStr = curPosInStr + 2;
        }
        else
        {
            day = (dateStr[curPosInStr] - 48) * 10 +
                  (dateStr[curPosInStr + 1] - 48);
            curPosInStr = curPosInStr + 3;
        }
        // A date-only string yields midnight.
        if (firstSpaceIndex == -1)
        {
            hour = minute = second = 0;
            return;
        }
        // The time part must be two-digit hour, minute and second, each followed by one separator,
        // at fixed offsets of 3.
        hour = (dateStr[curPosInStr] - 48) * 10 +
               (dateStr[curPosInStr + 1] - 48);
        curPosInStr = curPosInStr + 3;
        minute = (dateStr[curPosInStr] - 48) * 10 +
                 (dateStr[curPosInStr + 1] - 48);
        curPosInStr = curPosInStr + 3;
        second = (dateStr[curPosInStr] - 48) * 10 +
                 (dateStr[curPosInStr + 1] - 48);
    }
    //时间转换文本
    public string ConvertSecToTimeStr(int time, bool isOverTime = false,
        string timeFormat1 = "HH:mm:ss", string timeFormat2 = "mm:ss", string timeFormat3 = "mm:ss")
    {
        // With isOverTime, time is an end timestamp, turned into seconds remaining and clamped at
        // zero.
        if (isOverTime)
        {
            time -= ServerTimeSecInt;
            if (time <= 0)
            {
                time = 0;
            }
        }
        // Formatting an offset from a day start shows a duration under one day as a clock reading,
        // e.g. 3725 s under HH:mm:ss gives 01:02:05.
        DateTime dt = new DateTime(1970, 1, 1).AddSeconds(time);
        if (time >= 86400)//1天
        {
            // Rounded up: 90000 s is 1.04 days and shows as 2.
            int dayNum = (int)Math.Ceiling(time / 86400d);
            return LanguageManager.GetFormat("Countdown_1", dayNum);
        }
        else if (time >= 3600)//1小时
        {
            return dt.ToString(timeFormat1);
        }
        else if (time >= 60)//1分钟
        {
            return dt.ToString(timeFormat2);
        }
        else
        {
            return dt.ToString(timeFormat3);
        }
    }


    //格式化时间转换文本
    public string FormatSecToTimeStr(int time)
    {
        // Floored units. Exactly 3600 falls to the minutes branch and shows 60, and zero or
        // negative input returns an empty string.
        if (time > 3600)//1小时
        {
            int hour = time / 3600;
            return string.Format(LanguageManager.Get("TreasureBox_Tips9"), hour);
        }
        else if (time > 60 && time <= 3600)//1分钟
        {
            int min = time / 60;
            return string.Format(LanguageManager.Get("TreasureBox_Tips16"), min);
        }
        else if (time > 0 && time <= 60)//1分钟
        {
            return string.Format(LanguageManager.Get("TreasureBox_Tips17"), time);
        }
        return "";
    }

    /// <summary>
    /// 获取【奖杯】式样字符串
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public string GetLeaveTimeShort(int time)
    {
        // Same unit choice as GetLeaveTime with the short-form text keys. Zero or negative minutes
        // show as 1.
        int leftTime = ServerTimeSecInt - time;
        int current = leftTime / 86400;
        if (current > 0)
        {
            return LanguageManager.GetFormat("LeaveTime_6", current.ToString());
        }
        current = leftTime / 3600;
        if (current > 0)
        {
            return LanguageManager.GetFormat("LeaveTime_5", current.ToString());
        }
        current = leftTime / 60;
        return LanguageManager.GetFormat("LeaveTime_4", current > 0 ? current.ToString() : 1.ToString());
    }

    /// <summary>
    /// 将时间戳转换成时间字符串
    /// </summary>
    /// <param name="timestamp"></param>
    /// <param name="timeFormat"></param>
    /// <returns></returns>
    public string ConvertToDateTimeStr(double timestamp, string timeFormat = "yyyy-MM-dd HH:mm:ss")
    {
        var dateTime = UnixEpoch;
        // Same shift as GetServerDataTime, applied to the given timestamp, so the text shows
        // server wall-clock time.
        dateTime = dateTime.AddSeconds(_serverTimeZoneSec);//dotnet要求使用UTC时间戳加上时区差
        dateTime = dateTime.AddSeconds(timestamp);
        return dateTime.ToString(timeFormat);
    }

    public DateTime ConvertToDateTime(double timestamp)
    {
        var dateTime = UnixEpoch;
        dateTime = dateTime.AddSeconds(_serverTimeZoneSec);//dotnet要求使用UTC时间戳加上时区差
        dateTime = dateTime.AddSeconds(timestamp);
        return dateTime;
    }

    /// <summary>
    /// 根据时间戳获取本地时区日期
    /// </summary>
    /// <param name="timestamp"></param>
    /// <param name="format"></param>
    /// <returns></returns>
    public string ConvertToLocolDateTime(long timestamp, string format = "yyyy-M-d")
    {
        // The result is in the server zone offset, not the device time zone.
        var dateTime = DateTimeOffset.FromUnixTimeSeconds(timestamp).DateTime;
        dateTime = ConvertToServerZoneDate(dateTime);
        return dateTime.ToString(format);
    }

    /// <summary>
    /// 将字符串时间（00:00:00）转为时间戳（秒）
    /// </summary>
    public int ConvertStringTimeToSecond(string strTime)
    {
        int sec = 0;
        if (!string.IsNullOrEmpty(strTime))
        {
            // Parts are hours, minutes and seconds in order. For example, 06:30 gives 6 * 3600 +
            // 30 * 60 = 23400. A non-numeric part makes int.Parse throw.
            var timeArray = strTime.Split(":");
            if (timeArray.Length >= 1)
            {
                sec += int.Parse(timeArray[0]) * 3600;
            }
            if (timeArray.Length >= 2)
            {
                sec += int.Parse(timeArray[1]) * 60;
            }
            if (timeArray.Length >= 3)
            {
                sec += int.Parse(timeArray[2]);
            }
        }
        return sec;
    }

    /// <summary>
    /// 获取时间差值的天数
    /// </summary>
    /// <param name="timestamp1"></param>
    /// <param name="timestamp2"></param>
    public int GetDataNum(long timestamp1, long timestamp2)
    {
        var dateTime = DateTimeOffset.FromUnixTimeSeconds(timestamp1).DateTime;
        var newTime = DateTimeOffset.FromUnixTimeSeconds(timestamp2).DateTime;
        // TimeSpan.Days counts whole days, truncated. A 1.9-day gap gives 1, and an earlier
        // timestamp2 gives a negative count.
        var dateSpan = newTime - dateTime;
        return dateSpan.Days;
    }

    /// <summary>
    /// 获得逻辑服的倒计时
    /// </summary>
    public string GetCountdownTime(int time, bool isLeftTime = false, bool showSec = true)
    {
        string str = "";
        // By default time is an end timestamp. With isLeftTime it is already a number of seconds.
        int CountTime = isLeftTime ? time : time - ServerTimeSecInt;
        if (CountTime < 0)
        {
            CountTime = 0; //没有负数
        }
        // Peels off whole days, hours, minutes and then seconds. For example, 90061 gives 1 day, 1
        // hour, 1 minute, 1 second. Days appear only when nonzero, while hours and minutes always
        // appear.
        int tempValue = (int)Math.Floor(CountTime / 86400d);
        if (tempValue > 0)
        {
            str = LanguageManager.GetFormat("Countdown_1", tempValue.ToString());
        }
        CountTime -= tempValue * 86400;
        tempValue = (int)Math.Floor(CountTime / 3600d);
        str += LanguageManager.GetFormat("Countdown_2", tempValue.ToString());
        CountTime -= tempValue * 3600;
        tempValue = (int)Math.Floor(CountTime / 60.0);
        str += LanguageManager.GetFormat("Countdown_3", tempValue.ToString());
        if (showSec)
        {
            CountTime -= tempValue * 60;
            tempValue = CountTime;
            str += LanguageManager.GetFormat("Countdown_4", tempValue.ToString());
        }
        return str;
    }
    /// <summary>
    /// 获取本次重置到下一刷新间隔时间的秒数
    /// </summary>
    public int GetRemainingTime(int refreshInterval)
    {
        // A zero or negative interval would break the division below, so it falls back to an
        // hourly grid.
        if (refreshInterval <= 0)
        {
            //0的时候按1小时刷新
            refreshInterval = 3600;
        }
        int serverTodayResetTime = GetServerTodayStartStamp() + SERVER_TIME_RESET;
        // Rounds up to the next multiple of the interval counted from today's 05:00. With a 3600
        // interval and now at reset + 5400, the ceiling of 1.5 is 2, so the next point is reset +
        // 7200 and 1800 s remain. Before 05:00 the ceiling of a negative fraction is 0, so the
        // next point is today's reset.
        int nextResetTime = (int)Math.Ceiling((ServerTimeSecInt - serverTodayResetTime) / (float)refreshInterval) * refreshInterval + serverTodayResetTime;
        int surplusTimeInSec; // 返回数值
        if (nextResetTime > ServerTimeSecInt)
        {
            surplusTimeInSec = nextResetTime - ServerTimeSecInt;
        }
        else
        {
            // When now lies exactly on a grid point, the ceiling equals now and the wait runs to
            // tomorrow's 05:00 instead.
            surplusTimeInSec = serverTodayResetTime + 86400 - ServerTimeSecInt;
        }

        return surplusTimeInSec;
    }

    /// <summary>
    /// 根据目标时间戳，获取距离服务器时间的剩余时间
    /// </summary>
    public int GetSurplusTimeByTime(int timeStamp)
    {
        return timeStamp - ServerTimeSecInt;
    }

    /// <summary>
    /// 将带秒的时间转为 本地化的xx小时xx分钟xx秒这种字样
    /// </summary>
    /// <param name="timestampInSeconds"></param>
    /// <returns></returns>
    public string ConvertToChineseTimeFormat(int timestampInSeconds)
    {
        // Formats the TimeSpan's Hours, Minutes and Seconds components with the localized
        // TimeFormat_1 pattern, then trims or replaces the localized fragments that match at its
        // start or end.
        System.TimeSpan ts = System.TimeSpan.FromSeconds(timestampInSeconds);
        var reStr = string.Format(new System.Globalization.CultureInfo("zh-CN"), LanguageManager.Get("TimeFormat_1"), ts.Hours, ts.Minutes, ts.Seconds);
        if (reStr.StartsWith(LanguageManager.Get("TimeFormat_2")))
        {
            reStr = reStr.Replace(LanguageManager.Get("TimeFormat_2"), "");
        }
        if (reStr.EndsWith(LanguageManager.Get("TimeFormat_4")) && !reStr.Contains(LanguageManager.Get("TimeFormat_5")))
        {
            reStr = reStr.Replace(LanguageManager.Get("TimeFormat_4"), "");
        }
        else if (reStr.EndsWith(LanguageManager.Get("TimeFormat_3")))
        {
            reStr = reStr.Replace(LanguageManager.Get("TimeFormat_3"), LanguageManager.Get("TimeFormat_6"));
        }
        return reStr;
    }

    /// <summary>
    /// 根据主角服务器上的发包时间戳记录发包时间，判断过了多久
    /// </summary>
    public float GetSpeedRateByServerTime(ulong serverTime)
    {
        // Milliseconds between the server send stamp and the current server clock.
        var deltaTime = (int)((ulong)(this.ServerTimeSecDouble * 1000) - serverTime);
        if (deltaTime <= 20)//20毫秒内的，不计时间的倍速，认为是正常时间传输
        {
            return 1;
        }
        else
        {
            // Every millisecond beyond 20 adds 0.001. For example, a 520 ms delay gives 1.5.
            return (deltaTime - 20) * 0.001f + 1;
        }
    }
    /// <summary>
    /// 根据由服务器下发的结束日期计算时间差
    /// </summary>
    /// <param name="date"></param>
    /// <returns></returns>
    public int GetRemainTime(string date)
    {
        // Uses byDayReset, so a date-only string ends at 05:00 of that day.
        var endTimeStamp = ConvertDateStringToTimestamp(date);
        return endTimeStamp - ServerTimeSecInt;
    }

    /// <summary>
    /// 获取时间差描述（返回如 2小时23分钟而不是 02:23）
    /// </summary>
    public string GetCountdownTime2(int time, bool isLeftTime = true)
    {
        string str = "";
        int CountTime = isLeftTime ? time : time - ServerTimeSecInt;
        if (CountTime < 0)
        {
            CountTime = 0; //没有负数
        }
        // Shows only the two largest units, starting at the largest nonzero one: days and hours,
        // hours and minutes, or minutes and seconds. Under a minute only seconds are shown. For
        // example, 3720 gives 1 hour 2 minutes.
        int tempValue = (int)Math.Floor(CountTime / 86400d);
        if (tempValue > 0)
        {
            str = LanguageManager.GetFormat("Countdown_1", tempValue.ToString());
        }
        CountTime -= tempValue * 86400;
        tempValue = (int)Math.Floor(CountTime / 3600d);
        if (!string.IsNullOrEmpty(str))
        {
            str += LanguageManager.GetFormat("Countdown_2", tempValue.ToString());
            return str;
        }

        if (tempValue > 0)
        {
            str += LanguageManager.GetFormat("Countdown_2", tempValue.ToString());
        }

        CountTime -= tempValue * 3600;
        tempValue = (int)Math.Floor(CountTime / 60.0);
        // A nonempty string here means hours were shown, so minutes complete the pair and the
        // method returns.
        if (!string.IsNullOrEmpty(str))
        {
            str += LanguageManager.GetFormat("Countdown_3", tempValue.ToString());
            return str;
        }

        if (tempValue > 0)
        {
            str += LanguageManager.GetFormat("Countdown_3", tempValue.ToString());
        }

        CountTime -= tempValue * 60;
        tempValue = CountTime;
        str += LanguageManager.GetFormat("Countdown_4", tempValue.ToString());
        return str;
    }

    /// <summary>
    /// 将时间戳(秒)转换为HH:mm:ss格式的字符串
    /// </summary>
    /// <param name="timeStamp"></param>
    /// <returns></returns>
    public string ConvertStampToDateStr(uint timeStamp)
    {
        var dateTime = DateTimeOffset.FromUnixTimeSeconds(timeStamp).DateTime;
        dateTime = ConvertToServerZoneDate(dateTime);

        using var _ = zstring.Block();
        // The result is HH:mm:ss in server time, via the same UTC-fields-plus-offset conversion.
        return (string)(zstring)dateTime.ToString("HH:mm:ss");
    }

    /// <summary>
    /// 根据配置时间类型，求得开始结束时间
    /// </summary>
    /// <param name="timeType"></param>
    /// <param name="timeValue"></param>
    /// <param name="startTime"></param>
    /// <param name="endTime"></param>
    public void ConvertActivityOpenTime(EnumTimeType timeType, string timeValue, ref int startTime, ref int endTime)
    {
        // -1 marks an unresolved window. CheckActivityIsOpen treats it as closed, since -1 is
        // never greater than the current time.
        startTime = -1;
        endTime = -1;
        if (timeType != EnumTimeType.Aways && string.IsNullOrEmpty(timeValue))
        {
            Logger.LogError("timeValue未配置");
            return;
        }
        switch (timeType)
        {
            case EnumTimeType.Aways:
                // 0 and 0 is the always-open marker tested by CheckActivityIsOpen.
                startTime = 0;
                endTime = 0;
                break;
            case EnumTimeType.OpenServerDay:
            case EnumTimeType.ServerDayRange:
                {
                    var arrValue = timeValue.Split(';');
                    if (arrValue.Count() > 2)
                    {
                        Logger.LogError("开服天数配置错误");
                        return;
                    }

                    var openTimeStamp = GetServerOpenDayTime();//开服当天时间戳
                    //计算当前天数的开始时间和结束时间
                    if (arrValue.Count() == 1)
                    {
                        startTime = openTimeStamp;
                        // A single value N opens from the open-day 05:00 stamp to N days after it.
                        endTime = openTimeStamp + int.Parse(timeValue) * 86400;
                    }
                    else if (arrValue.Count() == 2)
                    {
                        // Values a;b cover day a through day b. For example, 3;5 gives open + 2
                        // days up to open + 5 days.
                        startTime = openTimeStamp + (int.Parse(arrValue[0]) - 1) * 86400;
                        endTime = openTimeStamp + int.Parse(arrValue[1]) * 86400;
                    }
                    break;
                }
            case EnumTimeType.DateTime:
                {
                    var arrValue = timeValue.Split(';');
                    if (arrValue.Count() > 2)
                    {
                        Logger.LogError("开服日期配置错误");
                        return;
                    }

                    // Both dates are read at midnight, then moved to 05:00. The end date adds a
                    // day, so the last listed day runs until 05:00 of the next day.
                    startTime = ConvertDateStrToStamp(arrValue[0]) + SERVER_TIME_RESET;
                    endTime = ConvertDateStrToStamp(arrValue[1]) + 86400 + SERVER_TIME_RESET;
                    break;
                }
            case EnumTimeType.MergeServerAct:
                {
                    //服务器合服的服务器以此类型做为活动开始时间，具体时间服务器下发
                    //不需要在此过滤
                    Logger.LogError("合服活动不使用此接口判断");
                    // The window stays -1 and -1, so this path reports closed.
                    break;
                }
            case EnumTimeType.WeekDay:
                {
                    // Comma-separated weekdays, with 1 meaning Monday. Only the first and last
                    // entries set the window, measured from this week's Monday midnight.
                    var arrValue = timeValue.Split(',');
                    int startDay = int.Parse(arrValue[0]);
                    int endDay = int.Parse(arrValue[^1]);
                    startTime = GetCurrentWeekStartTimestamp() + (startDay - 1) * 86400;
                    endTime = GetCurrentWeekStartTimestamp() + endDay * 86400;
                    break;
                }
            case EnumTimeType.SeasonDay:
                {
                    var arrValue = timeValue.Split(';');
                    int season = Singleton<SeasonModel>.Instance.GetCurSeason();
                    int configSeason = int.Parse(arrValue[0]);
                    // 配置的赛季不是当前赛季时，活动不开启
                    if (season != configSeason)
                    {
                        // int.MaxValue for both keeps the window closed, because the start never
                        // falls at or before the current time.
                        startTime = int.MaxValue;
                        endTime = int.MaxValue;
                        return;
                    }

                    // Format is season;startDay;endDay, with day 1 starting at the season begin
                    // time.
                    int startDay = int.Parse(arrValue[1]) - 1;
                    int endDay = int.Parse(arrValue[2]);
                    int curSeasonStartTime = (int)Singleton<SeasonModel>.Instance.GetSeaonBeginTime();
                    startTime = curSeasonStartTime + 86400 * startDay;
                    endTime = curSeasonStartTime + 86400 * endDay;
                    break;
                }
            case EnumTimeType.SeasonBrawlDay:
                {
                    var arrValue = timeValue.Split(';');
                    int season = Singleton<SeasonModel>.Instance.GetCurSeason();
                    int configSeason = int.Parse(arrValue[0]);
                    // A zero brawl begin time is treated like a season mismatch, and the window
                    // stays closed.
                    if (season != configSeason || (int)Singleton<SeasonModel>.Instance.SeasonBrawlBeginTime == 0)
                    {
                        startTime = int.MaxValue;
                        endTime = int.MaxValue;
                        return;
                    }
                    int startDay = int.Parse(arrValue[1]) - 1;
                    int endDay = int.Parse(arrValue[2]);
                    int curSeasonStartTime = (int)Singleton<SeasonModel>.Instance.SeasonBrawlBeginTime;
                    startTime = curSeasonStartTime + 86400 * startDay;
                    endTime = curSeasonStartTime + 86400 * endDay;
                    break;
                }
            default:
                Logger.LogError(string.Format("未定义的活动时间类型：{0}", timeType));
                break;
        }
    }

    /// <summary>
    /// 检查活动是否开启
    /// </summary>
    /// <param name="startTime">开始时间（0表示一直开启）</param>
    /// <param name="endTime">结束时间（0表示一直开启）</param>
    public bool CheckActivityIsOpen(int startTime, int endTime)
    {
        if (startTime == 0 && endTime == 0)
        {
            return true;
        }

        // The window is half-open: open at startTime, closed from endTime on.
        return startTime <= ServerTimeSecInt && endTime > ServerTimeSecInt;
    }

    /// <summary>
    /// 获取距离指定时间(时/分)剩余的秒数
    /// </summary>
    /// <param name="timeStr">06:30</param>
    public int GetRemainSec(string timeStr)
    {
        var todayTime = GetTodayTimeSecond();
        // Measured from server midnight. The result is negative once the given time of day has
        // passed.
        return ConvertStringTimeToSecond(timeStr) - todayTime;
    }

    /// <summary>
    /// 根据时间戳获取时间
    /// </summary>
    /// <param name="timestamp"></param>
    /// <param name="format">yyyy/M/d HH:mm:ss</param>
    /// <returns></returns>
    public string GetDateTimeStrFromStamp(int timestamp, string format = "")
    {
        var dateTime = DateTimeOffset.FromUnixTimeSeconds(timestamp).DateTime;
        dateTime = ConvertToServerZoneDate(dateTime);
        if (string.IsNullOrEmpty(format))
        {
            // An empty format falls back to the localized pattern under TimeFormat_7.
            format = LanguageManager.Get("TimeFormat_7");
        }

        return dateTime.ToString(format);
    }

    /// <summary>
    /// 本地时间转服务器时区时间
    /// </summary>
    /// <returns></returns>
    public DateTime ConvertToServerZoneDate(DateTime dateTime)
    {
        // Only adds the offset. The input should carry UTC clock fields, as from
        // DateTimeOffset.FromUnixTimeSeconds(...).DateTime.
        return dateTime.AddSeconds(_serverTimeZoneSec);
    }

    /// <summary>
    /// 检查时间段
    /// </summary>
    /// <param name="startTime">09:00:00</param>
    /// <param name="endTime">14:00:00</param>
    public bool JudgeInTime2(string startTime, string endTime)
    {
        var curTime = GetTodayTimeSecond();
        var start = ConvertStringTimeToSecond(startTime);
        var end = ConvertStringTimeToSecond(endTime);
        //如果需要跨周期，则此处分段判断
        // 形式上：早6-晚2
        if (end < start)
        {
            // A range that wraps past midnight is split. For 22:00 to 02:00, 23:00 and 01:00 are
            // inside and 12:00 is outside. Both bounds are inclusive.
            return curTime >= start || curTime <= end;
        }

        return curTime >= start && curTime <= end;
    }

    /// <summary>
    /// 检查活动是否开启
    /// </summary>
    /// <param name="timeType"></param>
    /// <param name="timeValue"></param>
    public bool CheckActivityIsOpen(EnumTimeType timeType, string timeValue)
    {
        // The window comes from ConvertActivityOpenTime and follows the same rules as the int
        // overload, so failed configurations (-1) report closed.
        int startTime = 0, endTime = 0;

        //开始和结束时间
        ConvertActivityOpenTime(timeType, timeValue, ref startTime, ref endTime);

        if (startTime == 0 && endTime == 0)
        {
            return true;
        }

        return startTime <= ServerTimeSecInt && endTime > ServerTimeSecInt;
    }

    /// <summary>
    /// 转换时间戳到 xx天xx分xx秒
    /// </summary>
    /// <param name="second"></param>
    /// <returns></returns>
    public string ConvertSecondToTimeStr(int second)
    {
        // Strict comparisons with rounding up. Exactly 86400 goes to the hour branch and shows 24,
        // and 3601 shows 2 hours.
        if (second > 86400)
        {
            int day = (int)Math.Ceiling(second / 86400d);
            return LanguageManager.GetFormat("Countdown_1", day);
        }
        else if (second > 3600)
        {
            int hour = (int)Math.Ceiling(second / 3600d);
            return LanguageManager.GetFormat("Countdown_2", hour);
        }
        else if (second > 60)
        {
            int minute = (int)Math.Ceiling(second / 60d);
            return LanguageManager.GetFormat("Countdown_3", minute);
        }
        else
        {
            return LanguageManager.GetFormat("Countdown_4", second);
        }
    }

    /// <summary>
    /// 获取带年月日时间范围文本
    /// </summary>
    /// <param name="timeStr"></param>
    /// <returns></returns>
    public string GetYearMonthDayntervaltext(string timeStr)
    {
        var splits = timeStr.Split(";");
        // Input is start;end. DateTime.Parse uses the current culture, and each side is formatted
        // with its own localized pattern.
        var sTime = DateTime.Parse(splits[0]);//这样解析既有日期也有时间，其实不用解析时间
        var sTimeStr = sTime.ToString(LanguageManager.Get("TimeFormat_10"));
        var eTime = DateTime.Parse(splits[1]);
        var eTimeStr = eTime.ToString(LanguageManager.Get("TimeFormat_9"));
        return sTimeStr + "-" + eTimeStr;
    }

    /// <summary>
    /// 格式化时间到ISO8601带时区格式
    /// </summary>
    /// <returns></returns>
    public string FormatDateTimeISO8601()
    {
        // Reads the device UTC clock, not the synced server time. The Z is written as a literal
        // character.
        return DateTimeOffset.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ");
    }
}
