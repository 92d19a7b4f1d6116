/*
 * Decides whether a find-NPC activity is open now, and remembers the end time and id of the first
 * open one for the EndTime and ActId properties.
 */
using System.Collections.Generic;

public class FestivalFindNpcModel : Singleton<FestivalFindNpcModel>
{
    private int _endTime;
    private int _actId;

    public int EndTime
    {
        get { return _endTime; }
    }
    public int ActId
    {
        get { return _actId; }
    }

    public override void Dispose()
    {
    }

    public override void Init()
    {
    }

    public void Clear()
    {
        // Only the end time is reset; _actId keeps its last value until IsOpen finds another open
        // row.
        _endTime = 0;
    }

    public bool IsOpen()
    {
        List<IMeta> metaList = Singleton<DaoManager>.Instance.QueryAll(DBName.FindNPCActivityDB);
        int startTime = 0;
        int endTime = 0;
        int curSeason = Singleton<SeasonModel>.Instance.GetCurSeason();
        int curServerTime = Singleton<TimeManager>.Instance.GetServerOpenDayTime();
        for (int i = 0, len = metaList.Count; i < len; i++)
        {
            FindNPCActivityMeta meta = metaList[i] as FindNPCActivityMeta;
            if (!string.IsNullOrEmpty(meta.OpenTimevalue))
            {
                int openTime = Singleton<TimeManager>.Instance.ConvertDateStrToStamp(meta.OpenTimevalue);
                // A row with an OpenTimevalue is skipped once the server open-day time is later
                // than that stamp. An empty value turns this check off.
                if (curServerTime > openTime)
                {
                    continue;
                }
            }
            if (meta.SeasonRange.Contains(curSeason))
            {
                Singleton<TimeManager>.Instance.ConvertActivityOpenTime((EnumTimeType)meta.timetype, meta.timevalue, ref startTime, ref endTime);
                if (Singleton<TimeManager>.Instance.CheckActivityIsOpen(startTime, endTime))
                {
                    // The first open row in table order wins, and its values are cached for
                    // EndTime and ActId. Nothing is cached when no row is open.
                    _endTime = endTime;
                    _actId = meta.Id;
                    return true;
                }
            }
        }
        return false;
    }
}
