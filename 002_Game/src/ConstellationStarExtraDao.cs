/*
 * Loads ConstellationStarExtraDB rows into a map keyed by IDX. Query reads one row by id, and
 * QueryAll copies every row into a new list. GetMetasByConstellationId filters the table, fetched
 * back through DaoManager, by ConstellationType and keeps the order in which the rows are
 * returned.
 */
using System.Collections.Generic;
public class ConstellationStarExtraDao : DaoBase
{
    public Dictionary<long, ConstellationStarExtraMeta> _dictData = new Dictionary<long, ConstellationStarExtraMeta>();
    public ConstellationStarExtraDao()
    {
        var db = DaoManager.Instance.GetDB(DBName.ConstellationStarExtraDB);

        if (db != null)
        {
            for (int i = 0, j = db.Count; i < j; ++i)
            {
                ConstellationStarExtraMeta meta = new ConstellationStarExtraMeta();
                meta.Init(db[i]);
                // A repeated IDX makes Add throw and stops the load.
                _dictData.Add(meta.IDX, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        // The key widens to long, and an unknown key returns null.
        long key2 = key;
        ConstellationStarExtraMeta value;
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

    public List<ConstellationStarExtraMeta> GetMetasByConstellationId(int constellationId)
    {
        List<IMeta> metas = DaoManager.Instance.QueryAll(DBName.ConstellationStarExtraDB);
        List<ConstellationStarExtraMeta> resultMetas = new List<ConstellationStarExtraMeta>();
        // Each IMeta is cast in the foreach, so a foreign type throws InvalidCastException.
        foreach (ConstellationStarExtraMeta meta in metas)
        {
            if (meta.ConstellationType == constellationId)
            {
                resultMetas.Add(meta);
            }
        }
        return resultMetas;
    }
}
