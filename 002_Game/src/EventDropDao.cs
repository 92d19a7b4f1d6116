/*
 * Loads event drop rows once at construction into a dictionary keyed by UniqueID, serving single
 * lookups and a full listing from memory.
 */
using System.Collections.Generic;
using LitJson;

public class EventDropDao : DaoBase
{
    public Dictionary<int, EventDropMeta> _dictData = new Dictionary<int, EventDropMeta>();

    public EventDropDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.EventDropDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; ++i)
            {
                EventDropMeta meta = new EventDropMeta();
                meta.Init(jd[i]);
                // Add throws if two rows share a UniqueID, so the table's UniqueIDs must be
                // distinct.
                _dictData.Add(meta.UniqueID, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        EventDropMeta meta;
        // A missing key yields null rather than an exception.
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();
        foreach (EventDropMeta meta in _dictData.Values)
        {
            metas.Add(meta);
        }
        return metas;
    }
}
