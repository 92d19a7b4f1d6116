/*
 * Loads time-limited notice rows keyed by Id and decides whether a notice is active from the
 * server clock. The two query methods follow the same path: gate on the weekday, turn server time
 * into seconds since local midnight, then scan the paired SendTime and CloseTime windows in order.
 * queryOneByTime returns only an active notice and its remaining seconds. queryOneByTimeStamp
 * builds a LimitEventData with state During, Next, Close or UnOpen for today or for tomorrow, and
 * adds per-event gates for guild siege, guild red packet and dungeon notices.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TimeLimitNoticeDao : DaoBase
{
    public Dictionary<int, TimeLimitNoticeMeta> _dictData = new Dictionary<int, TimeLimitNoticeMeta>();
    public TimeLimitNoticeDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.TimeLimitNoticeDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                TimeLimitNoticeMeta meta = new TimeLimitNoticeMeta();
                meta.Init(jsonData[i]);
                _dictData.Add(meta.Id, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        int id = key;
        _dictData.TryGetValue(id, out TimeLimitNoticeMeta result);
        return result;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> list = new List<IMeta>();
        foreach (var item in _dictData.Values)
        {
            list.Add(item);
        }
        return list;
    }

    /// <summary>
    /// Sets meta and time only while the current second of day falls inside one of the notice's
    /// send/close windows; otherwise they stay null and 0. Week entries are matched against
    /// GetCurWeekDay(), with a weekday of 0 folded to 7.
    /// </summary>
    public void queryOneByTime(int id, out TimeLimitNoticeMeta meta, out int time)
    {
        // The cast result is used without a null check, so the id must exist in the table.
        TimeLimitNoticeMeta timeLimitNoticeMeta = DaoManager.Instance.Query(DBName.TimeLimitNoticeDB, id) as TimeLimitNoticeMeta;
        int function = timeLimitNoticeMeta.Association;
        // Both outputs are set before any early return, because C# requires out parameters to be
        // assigned on every path.
        meta = null;
        time = 0;

        // Association greater than 0 names a function that must be open. A value of 0 or less
        // skips the check.
        if (function > 0)
        {
            bool bIsOpen;
            string strMsg;
            MainTools.Instance.CheckFuncOpenByFunctionId(function, out bIsOpen, out strMsg);
            if (!bIsOpen)
            {
                return;
            }
        }

        List<int> weekList = timeLimitNoticeMeta.Week;
        int curTimeStamp = TimeManager.Instance.ServerTimeSecInt;
        int curWeekDay = TimeManager.Instance.GetCurWeekDay();
        if (curWeekDay == 0)
        {
            curWeekDay = 7;
        }
        if (!weekList.Contains(curWeekDay))
        {
            return;
        }
        List<int> sendTimeList = timeLimitNoticeMeta.SendTime;
        List<int> closeList = timeLimitNoticeMeta.CloseTime;
        // Seconds since local midnight: server seconds shifted by the server zone offset, then
        // taken mod 86400. Example: a shifted total of 86400*N+36000 gives 36000, which is 10:00.
        int todayTimeStamp = (curTimeStamp + TimeManager.Instance.serverTimeZoneSec) % 86400;
        for (int i = 0; i < sendTimeList.Count; i++)
        {
            int sendTime = sendTimeList[i];
            // A window with no matching close entry gets 0, so it can match only at second 0.
            int closeTime = closeList.Count > i ? closeList[i] : 0;
            // Both bounds are inclusive and the first matching window wins. Example: window
            // 36000–39600 at 37800 gives a time of 1800.
            if (todayTimeStamp >= sendTime && todayTimeStamp <= closeTime)
            {
                meta = timeLimitNoticeMeta;
                time = closeTime - todayTimeStamp;
                break;
            }
        }
    }

    public void queryOneByTimeStamp(int id, out LimitEventData data, bool isTomorrow = false)
    {
        data = null;
        // A missing row leaves data null and nothing else happens.
        TimeLimitNoticeMeta timeLimitNoticeMeta = DaoManager.Instance.Query(DBName.TimeLimitNoticeDB, id, false) as TimeLimitNoticeMeta;

        if (timeLimitNoticeMeta == null)
        {
            return;
        }

        int function = timeLimitNoticeMeta.Association;

        List<int> weekList = timeLimitNoticeMeta.Week;
        int curTimeStamp = TimeManager.Instance.ServerTimeSecInt;
        int curWeekDay = TimeManager.Instance.GetCurWeekDay();
        if (curWeekDay == 0)
        {
            curWeekDay = 7;
        }
        // Looking at tomorrow advances the weekday by one and wraps 7 to 1.
        if (isTomorrow)
        {
            curWeekDay++;
            if (curWeekDay > 7)
            {
                curWeekDay -= 7;
            }
        }
        if (!weekList.Contains(curWeekDay))
        {
            return;
        }
        // The event-specific gates below return null data only for today. When isTomorrow is true
        // they are passed, so tomorrow's preview still shows.
        if (id == (int)EnumServiceEvent.GuildSiege)
        {
            //公会降魔没有奖励的话，不显示
            if (MonsterSiegeModel.Instance.GetRemainRewardTimes(SiegeRewardType.Boss) <= 0)
            {
                if (!isTomorrow)
                {
                    return;
                }
            }
        }
        if (id == (int)EnumServiceEvent.GuildRedPacket)
        {
            // This reads the same Boss remaining-reward count as the guild siege check above.
            if (MonsterSiegeModel.Instance.GetRemainRewardTimes(SiegeRewardType.Boss) <= 0)
            {
                if (!isTomorrow)
                {
                    return;
                }
            }
        }
        if (id == (int)EnumServiceEvent.Dungeon)
        {
            // A missing stage or dungeon row returns null data even for tomorrow. The
            // remaining-reward check applies only to today.
            SeasonStageMeta seasonStageMeta = SeasonModel.Instance.GetCurStageMeta();
            if (seasonStageMeta == null)
            {
                return;
            }
            DuplicateMeta duplicateMeta = DaoManager.Instance.Query(DBName.DuplicateDB, seasonStageMeta.BloodDupId) as DuplicateMeta;
            if (duplicateMeta == null)
            {
                return;
            }
            int maxRewardCount = DungeonModel.Instance.GetMaxRewardCountById(duplicateMeta.DuplicateId);
            int memberNumber = DungeonModel.Instance.GetMemberCount(duplicateMeta.DuplicateId);
            int restartTime = maxRewardCount - memberNumber;
            if (restartTime <= 0)
            {
                if (!isTomorrow)
                {
                    return;
                }
            }
        }
        // From here on data is non-null. The UnOpen returns below leave all times unset.
        data = new LimitEventData();
        data.meta = timeLimitNoticeMeta;
        data.id = timeLimitNoticeMeta.Id;
        data.state = EnumEventState.None;
        data.jumpId = timeLimitNoticeMeta.JumpID;
        data.foreshowDay = timeLimitNoticeMeta.ForeshowDay;
        if (function > 0)
        {
            if (!FunOpenManager.Instance.CheckFunOpen((EnumFunctionId)function))
            {
                data.state = EnumEventState.UnOpen;
                return;
            }
        }
        if (timeLimitNoticeMeta.IsGroup == 1)
        {
            if (!GuildModel.Instance.HasGuild())
            {
                data.state = EnumEventState.UnOpen;
                return;
            }
        }
        List<int> sendTimeList = timeLimitNoticeMeta.SendTime;
        List<int> closeList = timeLimitNoticeMeta.CloseTime;
        int todayTimeStamp = (curTimeStamp + TimeManager.Instance.serverTimeZoneSec) % 86400;
        // For tomorrow the time of day is forced to 0 and the day start moves ahead 86400 s. Every
        // window then reads as upcoming, or as running if it starts at 0, at tomorrow's midnight.
        if (isTomorrow) todayTimeStamp = 0;
        int todayStamp = TimeManager.Instance.GetServerTodayStartStamp();
        if (isTomorrow) todayStamp += 86400;
        // Windows are scanned in order. The first one containing the moment gives During with
        // absolute start and close times. The first one still ahead gives Next. StartTime needs an
        // entry for each SendTime index. Example: windows 36000–39600 and 72000–75600 at 50000
        // give Next with nextTime = todayStamp+72000.
        for (int i = 0; i < sendTimeList.Count; i++)
        {
            int sendTime = sendTimeList[i];
            int closeTime = closeList.Count > i ? closeList[i] : 0;
            if (todayTimeStamp >= sendTime && todayTimeStamp <= closeTime)
            {
                data.startTime = todayStamp + sendTime;
                data.closeTime = todayStamp + closeTime;
                data.state = EnumEventState.During;
                data.sort = timeLimitNoticeMeta.SecondSort;
                break;
            }
            else if (todayTimeStamp < sendTime)
            {
                data.nextTime = todayStamp + sendTime;
                data.state = EnumEventState.Next;
                data.showTime = timeLimitNoticeMeta.StartTime[i];
                data.sort = data.nextTime;
                break;
            }
        }
        // No window matched, so every window has passed. The state becomes Close and shows the
        // last StartTime entry. The sort value is set 604800 s, one week, after the current server
        // time.
        if (data.state == EnumEventState.None)
        {
            data.state = EnumEventState.Close;
            data.showTime = timeLimitNoticeMeta.StartTime[timeLimitNoticeMeta.StartTime.Length - 1];
            data.sort = TimeManager.Instance.ServerTimeSecInt + 604800;
        }
    }
}
