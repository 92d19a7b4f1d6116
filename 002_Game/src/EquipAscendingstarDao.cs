/*
 * Loads equipment ascending-star rows once at construction into a dictionary keyed by ItemIdx,
 * then serves lookups by that index and a full listing from memory.
 */
using System.Collections.Generic;
using LitJson;

public class EquipAscendingStarDao : DaoBase
{
    public Dictionary<int, EquipAscendingStarMeta> _dictData = new Dictionary<int, EquipAscendingStarMeta>();

    public EquipAscendingStarDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.EquipAscendingStarDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; ++i)
            {
                EquipAscendingStarMeta meta = new EquipAscendingStarMeta();
                meta.Init(jd[i]);
                // Add throws if two rows share an ItemIdx, so the table may hold one row per item
                // index.
                _dictData.Add(meta.ItemIdx, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        EquipAscendingStarMeta meta;
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        // A new list is built on each call, so callers can change it without touching the
        // dictionary.
        List<IMeta> metas = new List<IMeta>();
        foreach (EquipAscendingStarMeta meta in _dictData.Values)
        {
            metas.Add(meta);
        }
        return metas;
    }
}
