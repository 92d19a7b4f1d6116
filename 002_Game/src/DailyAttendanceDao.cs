/*
 * Loads attendance rows keyed by a number combining the month with the row's ID, so the same ID
 * can recur in different months. Query expects that combined number, which callers build with
 * ConvertId.
 */
using System.Collections.Generic;
public class DailyAttendanceDao : DaoBase
{
    public Dictionary<long, DailyAttendanceMeta> _dictData = new Dictionary<long, DailyAttendanceMeta>();
    public DailyAttendanceDao()
    {
        var db = DaoManager.Instance.GetDB(DBName.DailyAttendanceDB);

        if (db != null)
        {
            for (int i = 0, j = db.Count; i < j; ++i)
            {
                DailyAttendanceMeta meta = new DailyAttendanceMeta();
                meta.Init(db[i]);
                // Month 3 with ID 15 gives 3*1000 + 15 = 3015. A repeated month and ID pair makes
                // Add throw.
                int ID = ConvertId(meta.Month, meta.ID);
                _dictData.Add(ID, meta);
            }
        }
    }

    public int ConvertId(int month, int day)
    {
        // Keys stay distinct only while the day is below 1000. Otherwise a day spills into the
        // next month's range.
        return month * 1000 + day;
    }

    public override IMeta Query(int key)
    {
        long key2 = key;
        DailyAttendanceMeta value;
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
}
