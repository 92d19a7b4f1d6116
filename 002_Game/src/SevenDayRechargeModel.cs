/*
 * Holds the seven-day recharge entries sent by the server and decides from config rows whether the
 * activity is open. GetNewTimeTypeDaoList filters those rows by season, server id and open window.
 * IsNewSevenDayOpen, GetNewSevenDayCloseTime and the red-dot check all rebuild that list on each
 * call. UpdateNewSevenDayData replaces the entry list and its day index, then broadcasts a UI
 * event and refreshes the red dot, which is also refreshed when the Attr_DrawCntLimit property
 * changes.
 */
using Google.Protobuf.Collections;
using NetCmd;
using System.Collections.Generic;
public class SevenDayRechargeModel : Singleton<SevenDayRechargeModel>
{
    /// <summary>
    /// Holds the same entries as the list below, keyed by Day for GetNewSevenDayRecharge.
    /// </summary>
    private Dictionary<int, NewSevenDayRecharge> newSevenDayRechargeDic = new Dictionary<int, NewSevenDayRecharge>();
    private RepeatedField<NewSevenDayRecharge> newSevenDayRechargeList = new RepeatedField<NewSevenDayRecharge>();
    public  bool CheckNewSevenDayRedDot() {
        bool hasRed = false;
        if (!IsNewSevenDayOpen()) return hasRed;

        // The current day is the number of entries, so an empty list means no red dot.
        int day = GetNewSevenRechargeCurDay();
        if (day == 0) return hasRed;

        for (int i = 0; i < newSevenDayRechargeList.Count; i++)
        {
            NewSevenDayRecharge recharge = newSevenDayRechargeList[i];
            // A dot shows when today's entry has State 1.
            if (recharge.Day == day && recharge.State == 1)
            {
                hasRed = true;
                break;
            }
        }
        return hasRed;
    }
    public override void Dispose()
    {

    }

    /// <summary>
    /// Returns the latest end time over all currently open rows, or 0 when no row is open.
    /// </summary>
    public int GetNewSevenDayCloseTime()
    {
        var closeTime = 0;
        
        var metas = GetNewTimeTypeDaoList();
        if (metas.Count > 0) {
            for (int i = 0; i < metas.Count; ++i) {
                var newTimeMeta = metas[i] as NewTimetypeConChargeMeta;
                int startTime = 0, endTime = 0;
                TimeManager.Instance.ConvertActivityOpenTime((EnumTimeType)newTimeMeta.TimeType, newTimeMeta.TimeValue, ref startTime, ref endTime);
                if (endTime > closeTime) {
                    closeTime = endTime;
                }
            }
        }
        return closeTime;
    }

    public NewSevenDayRecharge GetNewSevenDayRecharge(int _day)
    {
        // Returns null for days the server has not sent.
        if (newSevenDayRechargeDic.TryGetValue(_day, out NewSevenDayRecharge value))
        {
            return value;
        }
        return null; 
    }

    /// <summary>
    /// Returns the entry count; for example, three entries give day 3.
    /// </summary>
    public int GetNewSevenRechargeCurDay() {
        var curDay = 0;

        for (int i = 0; i < newSevenDayRechargeList.Count; i++)
        {
            curDay++;
        }
        return curDay;
    }

    public List<IMeta> GetNewTimeTypeDaoList() {
        var dao = Singleton<DaoManager>.Instance.GetDao<NewTimetypeConChargeDao>(DBName.NewTimetypeConChargeDB);
        var ruleMetas = dao.QueryAll();
        List<IMeta> metas = new List<IMeta>();

        for (int i = 0; i < ruleMetas.Count; i++) {
            var ruleMeta = ruleMetas[i] as NewTimetypeConChargeMeta;
            int start = 0;
            int end = 0;
            bool bIsSendRefresh = true;
            int curSeason = Singleton<SeasonModel>.Instance.GetCurSeason();
            // Rows timed by Server or Season are dropped once the current season is past 1.
            if (ruleMeta.TimeType == (int)EnumTimeType.Server || ruleMeta.TimeType == (int)EnumTimeType.Season)
            {
                if (curSeason > 1)
                {
                    bIsSendRefresh = false;
                }
            }
            bool bIsJudgeServerId = false;
            if (bIsSendRefresh)
            {
                // An empty ServerId applies the row to every server.
                if (string.IsNullOrEmpty(ruleMeta.ServerId))
                {
                    bIsJudgeServerId = true;
                }
                else
                {
                    // ServerId is a '|'-separated list of single ids or inclusive "min~max"
                    // ranges; for example, "1~10|15" matches servers 1 through 10 and server 15,
                    // but not server 12.
                    string[] serverIds = ruleMeta.ServerId.Split('|');
                    int curServerId = GlobalVar.serverInfo.serverId;
                    for (int j = 0; j < serverIds.Length; j++)
                    {
                        if (serverIds[j].Contains('~'))
                        {
                            string[] serverInfo = serverIds[j].Split("~");
                            int minServerId = int.Parse(serverInfo[0]);
                            int maxServerId = int.Parse(serverInfo[1]);
                            if (curServerId < minServerId || curServerId > maxServerId)
                            {
                                continue;
                            }
                            else
                            {
                                bIsJudgeServerId = true;
                                break;
                            }
                        }
                        else
                        {
                            if (int.Parse(serverIds[j]) == curServerId)
                            {
                                bIsJudgeServerId = true;
                                break;
                            }
                        }
                    }
                }
            }
            if (bIsJudgeServerId)
            {
                Singleton<TimeManager>.Instance.ConvertActivityOpenTime((EnumTimeType)ruleMeta.TimeType, ruleMeta.TimeValue, ref start, ref end);
                // Rows that pass are kept only while their converted start/end window is open now.
                if (Singleton<TimeManager>.Instance.CheckActivityIsOpen(start, end))
                {
                    metas.Add(ruleMeta);
                }
            }
        }
        // The kept rows are sorted by Day in ascending order.
        metas.Sort((a, b) => {
            var metaA = a as NewTimetypeConChargeMeta;
            var metaB = b as NewTimetypeConChargeMeta;
            return metaA.Day.CompareTo(metaB.Day);
        });
        return metas;
    }

    public override void Init()
    {
        Singleton<PropertyObserverManager>.Instance.AddMineListener((int)EnumPropertyFont.Attr_DrawCntLimit, OnUpdateDailyRecharge);
    }

    public bool IsNewSevenDayOpen() {
        var metas = GetNewTimeTypeDaoList();
        if (metas.Count > 0) {
            return true;
        }
        return false;
    }

    public void UpdateNewSevenDayData(NewSevenDayRechargeInfo _proto)
    {
        // Both collections are replaced; the list becomes the proto's own list, and Dictionary.Add
        // throws if two entries share a Day.
        newSevenDayRechargeDic = new Dictionary<int, NewSevenDayRecharge>();
        newSevenDayRechargeList = new RepeatedField<NewSevenDayRecharge>();

        newSevenDayRechargeList = _proto.List;
        for (int i = 0; i < newSevenDayRechargeList.Count; i++)
        {
            NewSevenDayRecharge newdata = newSevenDayRechargeList[i];
            newSevenDayRechargeDic.Add(newdata.Day, newdata);
        }

        // The UI event goes out before the red dot is recalculated.
        MonoSingleton<UIMgr>.Instance.Broadcast(UIEventType.NewSevenDayRechargeChange);
        Singleton<RedManager>.Instance.UpdateRedType(RedDotType.NewSevenDayRecharge);
    }

    private void OnUpdateDailyRecharge(PropertyData.Property property)
    {
        Singleton<RedManager>.Instance.UpdateRedType(RedDotType.NewSevenDayRecharge);
    }
}
