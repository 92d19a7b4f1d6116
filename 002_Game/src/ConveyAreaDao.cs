/*
 * Loads ConveyAreaDB rows into a map keyed by int AreaId, answers lookups by that id and returns
 * all rows as a new list of IMeta.
 */
using System.Collections.Generic;
public class ConveyAreaDao : DaoBase
{
    public Dictionary<int, ConveyAreaMeta> _dictData = new Dictionary<int, ConveyAreaMeta>();
    public ConveyAreaDao()
    {
        var db = DaoManager.Instance.GetDB(DBName.ConveyAreaDB);

        if (db != null)
        {
            for (int i = 0, j = db.Count; i < j; ++i)
            {
                ConveyAreaMeta meta = new ConveyAreaMeta();
                meta.Init(db[i]);
                // A repeated AreaId makes Add throw and stops the load.
                _dictData.Add(meta.AreaId, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        ConveyAreaMeta value;
        // TryGetValue leaves value null for an unknown area, so null is returned.
        _dictData.TryGetValue(key, out value);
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
