/*
 * Loads constellation star rows from ConstellationStarDB into a map keyed by each meta's IDX, and
 * answers single and full queries from that map. The two grouping helpers do not read the map.
 * They fetch the table through DaoManager.Instance.QueryAll by its table name instead.
 * GetAllMetaDict also filters rows by the hero's current level, so its result grows as the hero
 * levels up.
 */
using System.Collections.Generic;
public class ConstellationStarDao : DaoBase
{
    public Dictionary<long, ConstellationStarMeta> _dictData = new Dictionary<long, ConstellationStarMeta>();
    public ConstellationStarDao()
    {
        var db = DaoManager.Instance.GetDB(DBName.ConstellationStarDB);

        if (db != null)
        {
            for (int i = 0, j = db.Count; i < j; ++i)
            {
                ConstellationStarMeta meta = new ConstellationStarMeta();
                meta.Init(db[i]);
                // Dictionary.Add throws on a repeated IDX, so two rows sharing an IDX stop the
                // load.
                _dictData.Add(meta.IDX, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        // The int key widens to long to match the map. An unknown key leaves meta null, and null
        // is returned.
        long longKey = key;
        ConstellationStarMeta meta;
        _dictData.TryGetValue(longKey, out meta);
        return meta;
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

    public List<ConstellationStarMeta> GetMetasByConstellationId(int constellationId)
    {
        List<IMeta> metas = DaoManager.Instance.QueryAll(DBName.ConstellationStarDB);
        List<ConstellationStarMeta> resultMetas = new List<ConstellationStarMeta>();
        // The foreach casts each IMeta to ConstellationStarMeta, so an element of another type
        // throws InvalidCastException.
        foreach (ConstellationStarMeta meta in metas)
        {
            if (meta.ConstellationType == constellationId)
            {
                resultMetas.Add(meta);
            }
        }
        return resultMetas;
    }

    internal Dictionary<int, List<ConstellationStarMeta>> GetAllMetaDict()
    {
        List<IMeta> metas = DaoManager.Instance.QueryAll(DBName.ConstellationStarDB);
        Dictionary<int, List<ConstellationStarMeta>> resultMetaDict = new Dictionary<int, List<ConstellationStarMeta>>();
        foreach (ConstellationStarMeta meta in metas)
        {
            var openLevel = HeroModel.Instance.GetLevel();
            // Rows above the hero level are dropped, and a type whose rows are all above it gets
            // no entry at all. For example, at hero level 10, rows with OpenLevel 5 and 15 leave
            // only the first.
            if (openLevel >= meta.OpenLevel)
            {
                if (resultMetaDict.ContainsKey(meta.ConstellationType))
                {
                    resultMetaDict[meta.ConstellationType].Add(meta);
                }
                else
                {
                    resultMetaDict.Add(meta.ConstellationType,new List<ConstellationStarMeta>() { meta});
                }
            }
        }
        return resultMetaDict;
    }
}
