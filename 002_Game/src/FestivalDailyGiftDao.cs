/*
 * Loads festival daily gift rows, keeping only those meant for the current build: under iOS audit
 * rows with Channel 1 are dropped, otherwise rows with Channel 2 are dropped. QueryAll then
 * filters by time. It skips server-day based rows once the current season is past 1. It then turns
 * each remaining row's time settings into a start and end, and keeps rows whose window is open and
 * whose OpenTimevalue the server time has reached.
 */
using System.Collections.Generic;
using LitJson;
using DG.Tweening;

public class FestivalDailyGiftDao : DaoBase
{
    public Dictionary<int, FestivalDailyGiftMeta> _dictData = new Dictionary<int, FestivalDailyGiftMeta>();

    public FestivalDailyGiftDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.FestivalDailyGiftDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; ++i)
            {
                FestivalDailyGiftMeta meta = new FestivalDailyGiftMeta();
                meta.Init(jd[i]);
                // Example: a Channel 0 row is kept in both builds, and Add throws on a repeated
                // KeyID among kept rows.
                if (SDK.SDKManager.Instance.IsIOSAudit() && meta.Channel != 1)
                    _dictData.Add(meta.KeyID, meta);
                else if (!SDK.SDKManager.Instance.IsIOSAudit() && meta.Channel != 2)
                    _dictData.Add(meta.KeyID, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        FestivalDailyGiftMeta meta;
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();
        FestivalDailyGiftMeta giftMeta;
        // Reused across iterations; ConvertActivityOpenTime fills both through ref for each row.
        int startTime = 0;
        int endTime = 0;
        int curSeason = SeasonModel.Instance.GetCurSeason();
        foreach (var meta in _dictData.Values)
        {
            giftMeta = meta;
            bool fastServer = false;
            if (giftMeta.timetype == EnumTimeType.OpenServerDay || giftMeta.timetype == EnumTimeType.ServerDayRange)
            {
                // Only OpenServerDay and ServerDayRange rows are skipped after season 1; other
                // time types always go on to the window check.
                fastServer = curSeason > 1;
            }
            if (fastServer) continue;
            TimeManager.Instance.ConvertActivityOpenTime(giftMeta.timetype, giftMeta.timevalue, ref startTime, ref endTime);
            if (TimeManager.Instance.CheckActivityIsOpen(startTime, endTime) 
                && FestivalActivityModel.Instance.CheckIfServerTimeIsReached(giftMeta.OpenTimevalue))
            {
                metas.Add(giftMeta);
            }

        }
        return metas;
    }
    
    public Dictionary<int, FestivalDailyGiftMeta> GetDictData()
    {
        // Returns the live dictionary rather than a copy, with only the channel filter applied and
        // none of QueryAll's time checks.
        return this._dictData;
    }
}
