/*
 * Loads fashion rows once at construction into a dictionary keyed by ItemIdx, serving lookups by
 * item index and a full listing.
 */
using System.Collections.Generic;
using LitJson;

public class FashionDao : DaoBase
{
    public Dictionary<long, FashionMeta> _dictData = new Dictionary<long, FashionMeta>();

    public FashionDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.FashionDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; ++i)
            {
                FashionMeta meta = new FashionMeta();
                meta.Init(jd[i]);
                // Add throws on a repeated ItemIdx, so each item index may appear once.
                _dictData.Add(meta.ItemIdx, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        FashionMeta meta;
        // The int key widens to long; a miss returns null.
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();
        foreach (FashionMeta meta in _dictData.Values)
        {
            metas.Add(meta);
        }
        return metas;
    }
}
