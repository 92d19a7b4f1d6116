/*
 * Loads fashion effect group rows once at construction into a dictionary keyed by Group, serving
 * lookups by group and a full listing.
 */
using System.Collections.Generic;
using LitJson;

public class FashionEffectGroupDao : DaoBase
{
    public Dictionary<int, FashionEffectGroupMeta> _dictData = new Dictionary<int, FashionEffectGroupMeta>();

    public FashionEffectGroupDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.FashionEffectGroupDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; ++i)
            {
                FashionEffectGroupMeta meta = new FashionEffectGroupMeta();
                meta.Init(jd[i]);
                // Add throws if two rows share a Group, so the table holds one row per group.
                _dictData.Add(meta.Group, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        FashionEffectGroupMeta meta;
        // An unknown group leaves meta null, so callers receive null.
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();
        foreach (FashionEffectGroupMeta meta in _dictData.Values)
        {
            metas.Add(meta);
        }
        return metas;
    }
}
