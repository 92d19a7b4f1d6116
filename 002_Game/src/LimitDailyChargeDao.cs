/*
 * Loads LimitDailyChargeDB rows keyed by a packed activity and row id; Query returns any row by
 * key, while QueryAll returns only rows whose activity window is open now.
 */
using System.Collections.Generic;

public class LimitDailyChargeDao : DaoBase
{
    public Dictionary<int, LimitDailyChargeMeta> _dictData = new Dictionary<int, LimitDailyChargeMeta>();

    public LimitDailyChargeDao()
    {

        var db = DaoManager.Instance.GetDB(DBName.LimitDailyChargeDB);

        if (db != null)
        {
            for (int i = 0, max = db.Count; i < max; i++)
            {
                LimitDailyChargeMeta meta = new LimitDailyChargeMeta();
                meta.Init(db[i]);
                // ID is text and parsed here, so a non-numeric ID makes int.Parse throw.
                _dictData.Add(ConvertId(meta.ActID, int.Parse(meta.ID)), meta);
            }
        }

    }

    public override IMeta Query(int key)
    {
        LimitDailyChargeMeta val = null;
        _dictData.TryGetValue(key, out val);

        return val;
    }

    public override List<IMeta> QueryAll()
    {
        LimitDailyChargeMeta meta;
        var list = new List<IMeta>();
        int index = SeasonModel.Instance.GetCurSeason();
        int startTime = 0;
        int endTime = 0;
        foreach (var val in _dictData.Values)
        {
            meta = val;
            bool isIgore = false;
            if (meta.timetype == EnumTimeType.OpenServerDay || meta.timetype == EnumTimeType.ServerDayRange)
            {
                // Rows timed by server opening days are skipped once the current season index is
                // above 1.
                isIgore = index > 1;
            }

            if (!isIgore)
            {
                // Fills startTime and endTime for this row; both are declared outside the loop and
                // passed by ref, and the row is kept only if that window is open now.
                TimeManager.Instance.ConvertActivityOpenTime(meta.timetype, meta.timevalue, ref startTime, ref endTime);
                if (TimeManager.Instance.CheckActivityIsOpen(startTime, endTime))
                {
                    list.Add(meta);
                }
            }
        }

        return list;
    }

    /// <summary>
    /// Activity 3 and id 12 give 30012; ids must stay below 10000 to keep keys distinct.
    /// </summary>
    public static int ConvertId(int actID, int id)
    {
        return id + actID * 10000;
    }

    private string ParseId(int key)
    {
        int actID = key / 10000;
        key -= actID * 10000;

        int id = key;

        return string.Format("{{actID:{0},id:{1}}}", actID, id);
    }
}
