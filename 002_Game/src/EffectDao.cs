/*
 * Loads the effect table once at construction into a dictionary keyed by Id. Query returns the row
 * for an id, or null. QueryAll copies every row into a new list in the dictionary's enumeration
 * order.
 */
using System.Collections.Generic;
using LitJson;

public class EffectDao : DaoBase
{
    public Dictionary<int, EffectMeta> _dictData = new Dictionary<int, EffectMeta>();

    public EffectDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.EffectDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; ++i)
            {
                EffectMeta meta = new EffectMeta();
                meta.Init(jd[i]);
                // A repeated Id makes Add throw, so the table's Ids must be unique.
                _dictData.Add(meta.Id, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        EffectMeta meta;
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();
        foreach (EffectMeta meta in _dictData.Values)
        {
            metas.Add(meta);
        }
        return metas;
    }
}
