/*
 * Loads CyclicActivitiesDB rows into a map keyed by int ID. Query returns one row or null, and
 * QueryAll copies every row into a new list.
 */
using System.Collections.Generic;
public class CyclicActivitiesDao : DaoBase
{
    public Dictionary<int, CyclicActivitiesMeta> _dictData = new Dictionary<int, CyclicActivitiesMeta>();
    public CyclicActivitiesDao()
    {
        var db = DaoManager.Instance.GetDB(DBName.CyclicActivitiesDB);

        if (db != null)
        {
            for (int i = 0, j = db.Count; i < j; ++i)
            {
                CyclicActivitiesMeta meta = new CyclicActivitiesMeta();
                meta.Init(db[i]);
                // A repeated ID makes Add throw, which stops the constructor partway through the
                // table.
                _dictData.Add(meta.ID, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        CyclicActivitiesMeta value;
        // For an unknown key, TryGetValue leaves value null, which is returned as is.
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
