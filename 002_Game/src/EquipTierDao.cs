/*
 * Loads equipment tier rows once at construction into a dictionary keyed by Tier, serving lookups
 * by tier and a full listing.
 */
using System.Collections.Generic;
using LitJson;

public class EquipTierDao : DaoBase
{
    public const int Max_Star = 10;//最大阶数

    public Dictionary<int, EquipTierMeta> _dictData = new Dictionary<int, EquipTierMeta>();

    public EquipTierDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.EquipTierDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; ++i)
            {
                EquipTierMeta meta = new EquipTierMeta();
                meta.Init(jd[i]);
                // Add throws if two rows share a Tier, so each tier may appear only once.
                _dictData.Add(meta.Tier, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        EquipTierMeta meta;
        // A tier with no row leaves meta null, so callers get null.
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();
        foreach (EquipTierMeta meta in _dictData.Values)
        {
            metas.Add(meta);
        }
        return metas;
    }
}
