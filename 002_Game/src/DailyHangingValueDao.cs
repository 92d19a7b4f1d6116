/*
 * Loads DailyHangingValueDB rows into a long-keyed map by Id, with lookup by an int key and a full
 * copy of the rows for QueryAll.
 */
using System.Collections.Generic;
public class DailyHangingValueDao : DaoBase
{
    public Dictionary<long, DailyHangingValueMeta> _dictData = new Dictionary<long, DailyHangingValueMeta>();
    public DailyHangingValueDao()
    {
        var db = DaoManager.Instance.GetDB(DBName.DailyHangingValueDB);

        if (db != null)
        {
            for (int i = 0, j = db.Count; i < j; ++i)
            {
                DailyHangingValueMeta meta = new DailyHangingValueMeta();
                meta.Init(db[i]);
                // A repeated Id makes Add throw and stops the load.
                _dictData.Add(meta.Id, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        // The key widens to long to match the map, and an unknown key returns null.
        long key2 = key;
        DailyHangingValueMeta value;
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
