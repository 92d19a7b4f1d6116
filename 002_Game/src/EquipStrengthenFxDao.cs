/*
 * Loads equipment strengthen effect rows once at construction into a dictionary keyed by level,
 * and serves lookups by level and a full listing.
 */
using System.Collections.Generic;
using LitJson;

public class EquipStrengthenFxDao : DaoBase
{
    public Dictionary<long, EquipStrengthenFxMeta> _dictData = new Dictionary<long, EquipStrengthenFxMeta>();

    public EquipStrengthenFxDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.EquipStrengthenFxDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; ++i)
            {
                EquipStrengthenFxMeta meta = new EquipStrengthenFxMeta();
                meta.Init(jd[i]);
                // Add throws on a repeated level, so each level may appear only once in the table.
                _dictData.Add(meta.level, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        EquipStrengthenFxMeta meta;
        // An int key widens to long; a level with no row yields null.
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();
        foreach (EquipStrengthenFxMeta meta in _dictData.Values)
        {
            metas.Add(meta);
        }
        return metas;
    }
}
