/*
 * Serves the consecutive-recharge festival activity by filtering the ActivityConCharge table to
 * rows visible on this server right now, and by caching the server's per-day recharge list.
 * GetAllOpenMetas applies, in order, the server open day gate, a server id whitelist, the activity
 * time window and, for season-timed rows, a season list, then sorts by Day. IsOpen and GetEndTime
 * build on that filter. UpdateNewSevenDayData replaces the cached list and its Day-keyed
 * dictionary, which IsShowRedPoint and GetDayRecharge read. Init hooks the daily recharge property
 * so red point 94 is re-evaluated whenever it changes.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf.Collections;
using NetCmd;

public class FestivalActivityConChargeModel : Singleton<FestivalActivityConChargeModel>
{
    /// <summary>
    /// Holds the same records as newSevenDayRechargeList, keyed by Day, for GetDayRecharge.
    /// </summary>
    private Dictionary<int, NetCmd.NewSevenDayRecharge> newSevenDayRechargeDic =
        new Dictionary<int, NetCmd.NewSevenDayRecharge>();

    /// <summary>
    /// Server list in arrival order; its Count is what GetNewSevenRechargeCurDay reports.
    /// </summary>
    private RepeatedField<NetCmd.NewSevenDayRecharge> newSevenDayRechargeList =
        new RepeatedField<NetCmd.NewSevenDayRecharge>();

    public override void Dispose()
    {
    }

    public override void Init()
    {
        // Once this is registered, every change of Attr_DailyRechargeRMB calls
        // OnUpdateDailyRecharge.
        PropertyObserverManager.Instance.AddMineListener((int)PropCode.Attr_DailyRechargeRMB, OnUpdateDailyRecharge);
    }

    public void Clear()
    {
        newSevenDayRechargeDic.Clear();
        newSevenDayRechargeList.Clear();
    }

    public List<IMeta> GetAllOpenMetas()
    {
        List<IMeta> allmeta =
            DaoManager.Instance.GetDao<ActivityConChargeDao>(DBName.ActivityConChargeDB).QueryAll();
        List<IMeta> resMeta = new List<IMeta>();
        for (int i = 0; i < allmeta.Count; i++)
        {
            bool isServerMatch = false;
            ActivityConChargeMeta meta = allmeta[i] as ActivityConChargeMeta;
            int openTime = 0;
            int closeTime = 0;
            string serverOpenTime = meta.OpenTimevalue;
            if (FestivalActivityModel.Instance.CheckIfServerTimeIsReached(serverOpenTime))
            {
                // An empty or null ServerId makes the row apply to every server.
                if (string.IsNullOrEmpty(meta.ServerId))
                {
                    isServerMatch = true;
                }
                else
                {
                    // ServerId is a "|" list of single ids or inclusive "min~max" ranges. For
                    // "1~10|15", server 12 fails both tokens, while server 7 or 15 matches.
                    // int.Parse throws on a token that is not a number.
                    string[] serverArr = meta.ServerId.Split('|');
                    int serverId = GlobalVar.serverInfo.serverId;
                    int min, max;
                    for (int j = 0; j < serverArr.Length; j++)
                    {
                        if (serverArr[j].Contains('~'))
                        {
                            string[] rangeArr = serverArr[j].Split("~");
                            min = int.Parse(rangeArr[0]);
                            max = int.Parse(rangeArr[1]);
                            // Both bounds are inclusive; only an id outside [min, max] moves on to
                            // the next token.
                            if (serverId > max || serverId < min)
                            {
                                continue;
                            }

                            isServerMatch = true;
                            break;
                        }
                        else
                        {
                            if (int.Parse(serverArr[j]) == serverId)
                            {
                                isServerMatch = true;
                                break;
                            }
                        }
                    }
                }

                if (isServerMatch)
                {
                    TimeManager.Instance.ConvertActivityOpenTime((EnumTimeType)meta.TimeType, meta.TimeValue,
                        ref openTime, ref closeTime);

                    if (TimeManager.Instance.CheckActivityIsOpen(openTime, closeTime))
                    {
                        // Season-timed rows also need the current season to be listed.
                        if (meta.TimeType == (int)EnumTimeType.Season)
                        {
                            bool inSeasonTime = false; // 在赛季时间内
                            int curSeason = SeasonModel.Instance.GetCurSeason();
                            string seasonStr = meta.SeasonRange;
                            // An empty SeasonRange accepts every season. Otherwise it is a comma
                            // list, and entries that fail TryParse are skipped, so "3,x,5" matches
                            // only seasons 3 and 5.
                            if (seasonStr == string.Empty)
                            {
                                inSeasonTime = true;
                            }
                            else
                            {
                                string[] seasons = seasonStr.Split(","); // 赛季时间
                                foreach (var season in seasons)
                                {
                                    int parsedSeason;
                                    if (int.TryParse(season, out parsedSeason) && curSeason == parsedSeason)
                                    {
                                        inSeasonTime = true;
                                    }

                                    if (inSeasonTime)
                                    {
                                        break;
                                    }
                                }
                            }

                            if (inSeasonTime)
                            {
                                resMeta.Add(meta);
                            }
                        }
                        else
                        {
                            resMeta.Add(meta);
                        }
                    }
                }
            }
        }

        //按天数排序
        resMeta.Sort((a, b) =>
        {
            ActivityConChargeMeta ah = a as ActivityConChargeMeta;
            ActivityConChargeMeta ba = b as ActivityConChargeMeta;
            // Ascending Day, so the returned list runs from the first day to the last.
            return ah.Day.CompareTo(ba.Day);
        });
        return resMeta;
    }

    public IMeta GetMeta(int id)
    {
        return DaoManager.Instance.GetDao<ActivityConChargeDao>(DBName.ActivityConChargeDB).Query(id);
    }

    public bool IsOpen()
    {
        if (GetAllOpenMetas().Count > 0)
        {
            return true;
        }

        return false;
    }

    public bool IsShowRedPoint()
    {
        bool showRedPoint = false;
        // Needs the activity open and at least one received day.
        if (!IsOpen()) return showRedPoint;
        int newSevenDayCurDay = GetNewSevenRechargeCurDay();
        if (newSevenDayCurDay == 0) return showRedPoint;
        for (int i = 0; i < newSevenDayRechargeList.Count; i++)
        {
            NewSevenDayRecharge meta = newSevenDayRechargeList[i];
            // The current day equals the number of received entries, and only the entry whose Day
            // equals that count is checked. Example: with three entries received, the red point
            // shows only if the entry with Day 3 has State 1.
            if (meta.Day == newSevenDayCurDay && meta.State == 1)
            {
                showRedPoint = true;
                break;
            }
        }

        return showRedPoint;
    }

    /// <summary>
    /// 获取结束时间
    /// </summary>
    /// <returns></returns>
    public int GetEndTime()
    {
        // Latest close time among open rows, or 0 when none is open. The server open day gate is
        // not applied again here because GetAllOpenMetas already applied it.
        int endTime = 0;
        List<IMeta> metas = GetAllOpenMetas();
        if (metas.Count > 0)
        {
            for (int i = 0; i < metas.Count; i++)
            {
                ActivityConChargeMeta meta = metas[i] as ActivityConChargeMeta;
                int openTime = 0;
                int closeTime = 0;
                TimeManager.Instance.ConvertActivityOpenTime((EnumTimeType)meta.TimeType, meta.TimeValue, ref openTime,
                    ref closeTime);
                if (closeTime > endTime)
                {
                    endTime = closeTime;
                }
            }
        }

        return endTime;
    }

    /// <summary>
    /// 获取当前天数
    /// </summary>
    public int GetNewSevenRechargeCurDay()
    {
        // Counts the received entries: 0 before the first UpdateNewSevenDayData, then the length
        // of the last pushed list.
        int curDay = 0;
        for (int i = 0; i < newSevenDayRechargeList.Count; i++)
        {
            curDay++;
        }

        return curDay;
    }


    public NetCmd.NewSevenDayRecharge GetDayRecharge(int day)
    {
        NetCmd.NewSevenDayRecharge dayRecharge;
        // Returns null for a day the server has not sent.
        if (newSevenDayRechargeDic.TryGetValue(day, out dayRecharge))
        {
            return dayRecharge;
        }

        return null;
    }

    public void UpdateNewSevenDayData(NetCmd.NewSevenDayRechargeInfo proto)
    {
        // Both collections are rebuilt, so a day missing from the new push disappears from
        // GetDayRecharge.
        newSevenDayRechargeDic = new Dictionary<int, NewSevenDayRecharge>();
        newSevenDayRechargeList = new RepeatedField<NewSevenDayRecharge>();
        newSevenDayRechargeList = proto.List;
        for (int i = 0; i < newSevenDayRechargeList.Count; i++)
        {
            NetCmd.NewSevenDayRecharge meta = newSevenDayRechargeList[i];
            // Dictionary.Add throws ArgumentException if two entries share the same Day.
            newSevenDayRechargeDic.Add(meta.Day, meta);
        }

        // The view is told to refresh first, and red point 94 is re-evaluated after it.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.FestivalActivityConChargChange);

        RedManager.Instance.UpdateRedType(94);
    }

    /// <summary>
    /// Fired by the property listener from Init; it only re-evaluates the red point and leaves the
    /// cached data untouched.
    /// </summary>
    private void OnUpdateDailyRecharge(PropertyData.Property property)
    {
        RedManager.Instance.UpdateRedType(94);
    }
}
