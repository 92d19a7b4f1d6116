/*
 * Decides whether an open-server or a season rush ranking is active by turning each configured
 * time setting into a start and end time and comparing them with the server clock. The season
 * check also stores the end time of the window it matched, which GetSeasonRushRankEndTime returns.
 * That value is only meaningful after IsSeasonRushRankOpen has returned true, and Clear sets it
 * back to 0.
 */
using System;

public class RushRankModel : Singleton<RushRankModel>
{
    int _seasonRushEndTime;
    public override void Dispose()
    {
    }
    public void Clear()
    {
        _seasonRushEndTime = 0;
    }

    public bool IsOpenServerRushRankOpen()
    {
        var dao = Singleton<DaoManager>.Instance.GetDao(DBName.OpenRankingDB) as OpenRankingDao;
        var metasByType = dao.QueryAllTypes();
        int start = 0;
        int end = 0;
        foreach(var kv in metasByType)
        {
            // Only the first entry in each type's group is checked.
            var meta = kv.Value[0];
            try
            {
                Singleton<TimeManager>.Instance.ConvertActivityOpenTime(meta.timetype, meta.timevalue, ref start, ref end);
                // The window includes its start and excludes its end: with start 100 and end 200,
                // server time 200 is already closed.
                if(start <= Singleton<TimeManager>.Instance.ServerTimeSecInt && Singleton<TimeManager>.Instance.ServerTimeSecInt < end)
                {
                    return true;
                }
            }
            catch (Exception)
            {
                // A setting that fails to convert is logged, and the loop goes on to the next
                // type.
                Logger.LogError($"OpenRankingDB ConvertActivityOpenTime Id{meta.ID}错误，请检查配置");
            }
        }
        return false;
    }

    public bool IsSeasonRushRankOpen()
    {
        var metas = Singleton<DaoManager>.Instance.QueryAll(DBName.SeasonRankingDB);
        int start = 0;
        int end = 0;
        for(int i = 0; i < metas.Count; ++i)
        {
            var meta = metas[i] as SeasonRankingMeta;
            // Unlike the open-server check, an exception from this conversion is not caught and
            // leaves the method.
            Singleton<TimeManager>.Instance.ConvertActivityOpenTime(meta.timetype, meta.timevalue, ref start, ref end);
            if (start <= Singleton<TimeManager>.Instance.ServerTimeSecInt && Singleton<TimeManager>.Instance.ServerTimeSecInt < end)
            {
                // The end time is stored only on a match, so a false result keeps the earlier
                // value.
                _seasonRushEndTime = end;
                return true;
            }
        }
        return false;
    }

    public int GetSeasonRushRankEndTime()
    {
        return _seasonRushEndTime;
    }
}
