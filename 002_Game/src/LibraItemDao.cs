/*
 * Loads LibraItemDB rows into LibraItemMeta objects keyed by a long packed from pool and prize
 * ids; Query takes that packed long directly.
 */
using System.Collections.Generic;

public class LibraItemDao : DaoBase
{
    public Dictionary<long, LibraItemMeta> _dictData = new Dictionary<long, LibraItemMeta>();

    public LibraItemDao()
    {

        var db = DaoManager.Instance.GetDB(DBName.LibraItemDB);

        if (db != null)
        {
            for (int i = 0, max = db.Count; i < max; i++)
            {
                LibraItemMeta meta = new LibraItemMeta();
                meta.Init(db[i]);
                long key = ConvertId(meta.PoolID, meta.PrizeId);
                _dictData.Add(key, meta);
            }
        }
    }

    /// <summary>
    /// Casting to long before multiplying avoids int overflow. Pool 7 and prize 25 give 700000025,
    /// and prizes below 100000000 keep keys distinct.
    /// </summary>
    public static long ConvertId(int poolId, int prizeId)
    {
        return (long)poolId * 100000000 + prizeId;
    }


    public override IMeta Query(long key)
    {
        LibraItemMeta val = null;
        _dictData.TryGetValue(key, out val);
        return val;
    }

    public override List<IMeta> QueryAll()
    {
        var list = new List<IMeta>();
        foreach (var val in _dictData.Values)
        {
            list.Add(val);
        }

        return list;
    }

}
