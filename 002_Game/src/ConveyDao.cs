/*
 * Loads ConveyDB rows into a long-keyed map by each meta's idx, with lookup by an int id and a
 * full copy of the rows for QueryAll.
 */
using System.Collections.Generic;
public class ConveyDao : DaoBase
{
    public Dictionary<long, ConveyMeta> _dictData = new Dictionary<long, ConveyMeta>();
    public ConveyDao()
    {
        var db = DaoManager.Instance.GetDB(DBName.ConveyDB);

        if (db != null)
        {
            for (int i = 0, j = db.Count; i < j; ++i)
            {
                ConveyMeta meta = new ConveyMeta();
                meta.Init(db[i]);
                // A repeated idx makes Add throw and stops the load.
                _dictData.Add(meta.idx, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        // The int key widens to long to match the map, and an unknown key returns null.
        long key2 = key;
        ConveyMeta value;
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
