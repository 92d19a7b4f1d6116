/*
 * Loads daily gift rows keyed by KeyID. Whether rows are kept depends on their channel and on
 * whether this is an iOS audit build, decided once at load time. QueryAll then filters by season
 * and by the current activity window. GetDictData exposes the loaded map itself, not a copy.
 */
using System.Collections.Generic;
public class DailyGiftDao : DaoBase
{
    public Dictionary<int, DailyGiftMeta> _dictData = new Dictionary<int, DailyGiftMeta>();
    public DailyGiftDao()
    {
        var db = DaoManager.Instance.GetDB(DBName.DailyGiftDB);

        if(db != null)
        {
            for (int i = 0, j = db.Count; i < j; ++i)
            {
                DailyGiftMeta meta = new DailyGiftMeta();
                meta.Init(db[i]);

                //打包审核服
                if (SDK.SDKManager.Instance.IsIOSAudit())
                {
                    //包含 通用包
                    if (meta.Channel != 1)
                        _dictData.Add(meta.KeyID, meta);
                }
                else
                {
                    //非审核服
                    // 过滤 审核包
                    if (meta.Channel != 2)
                        _dictData.Add(meta.KeyID, meta);
                }
            }
        }
    }

    public override IMeta Query(int key)
    {
        DailyGiftMeta value;
        _dictData.TryGetValue(key, out value);
        return value;
    }

    public override List<IMeta> QueryAll()
    {
        var metas = new List<IMeta>();
        DailyGiftMeta meta = null;
        int start = 0;
        int end = 0;
        var curSeason = Singleton<SeasonModel>.Instance.GetCurSeason();
        foreach (var item in _dictData.Values)
        {
            meta = item;
            var skipForSeason = false;
            if (meta.timetype == EnumTimeType.OpenServerDay || meta.timetype == EnumTimeType.ServerDayRange)
            {
                // Rows timed by server day are kept only in season 1.
                skipForSeason = curSeason > 1;
            }
            if (!skipForSeason)
            {
                // The shared start and end are refilled here for each row before the open check.
                TimeManager.Instance.ConvertActivityOpenTime(meta.timetype, meta.timevalue, ref start, ref end);
                if (TimeManager.Instance.CheckActivityIsOpen(start, end))
                    metas.Add(meta);
            }
        }
        return metas;
    }

    public Dictionary<int, DailyGiftMeta> GetDictData()
    {
        return _dictData;
    }
}
