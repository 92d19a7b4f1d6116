/*
 * Loads discount gift rows keyed by ID. QueryAllOpend keeps only Type 0 rows that pass three
 * gates. Rows timed by server day pass only in season 1. The server open day count must fall
 * inside OpendayStart..OpendayEnd. The activity window must be open now according to TimeManager.
 */
using System.Collections.Generic;
public class DiscountGiftDao : DaoBase
{
    public Dictionary<int, DiscountGiftMeta> _dictData = new Dictionary<int, DiscountGiftMeta>();
    public DiscountGiftDao()
    {
        var db = DaoManager.Instance.GetDB(DBName.DiscountGiftDB);

        if (db != null)
        {
            for (int i = 0, j = db.Count; i < j; ++i)
            {
                DiscountGiftMeta meta = new DiscountGiftMeta();
                meta.Init(db[i]);
                _dictData.Add(meta.ID, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        int key2 = key;
        DiscountGiftMeta value;
        _dictData.TryGetValue(key2, out value);
        return value;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();
        foreach (var item in _dictData.Values)
        {
            metas.Add(item);
        }
        return metas;
    }

    public List<DiscountGiftMeta> QueryAllOpend()
    {
        List<DiscountGiftMeta> metas = new List<DiscountGiftMeta>();
        var day = TimeManager.Instance.GetServerOpenDayCount();
        // Goes through this class's QueryAll, so it works on a fresh copy of the rows.
        var allMetas = QueryAll();
        var seaNum = Singleton<SeasonModel>.Instance.GetCurSeason();
        for (int i = 0; i < allMetas.Count; i++)
        {
            // The cast cannot fail here, since the map holds only DiscountGiftMeta.
            var meta = (DiscountGiftMeta)allMetas[i];
            if (meta.Type == 0)
            {
                var flag = false;
                if (meta.timetype == EnumTimeType.OpenServerDay || meta.timetype == EnumTimeType.ServerDayRange)
                {
                    flag = seaNum > 1;
                }
                if (!flag)
                {
                    // A 0 in either bound disables the day range. Otherwise the range is
                    // inclusive, so with start 3 and end 7, day 7 passes and day 8 fails.
                    if (meta.OpendayStart == 0 || meta.OpendayEnd == 0 || (day >= meta.OpendayStart && day <= meta.OpendayEnd))
                    {

                        // This overload takes the time type and value directly instead of
                        // converted start and end stamps.
                        if (TimeManager.Instance.CheckActivityIsOpen(meta.timetype, meta.timevalue))
                        {
                            metas.Add(meta);
                        }
                    }
                }
            }
        }
        return metas;
    }
}
