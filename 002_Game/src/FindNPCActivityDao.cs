/*
 * Loads find-NPC activity rows once at construction into a dictionary keyed by Id, serving single
 * lookups and a full listing.
 */
using System.Collections.Generic;
using LitJson;

public class FindNPCActivityDao : DaoBase
{
    public Dictionary<int, FindNPCActivityMeta> _dictData = new Dictionary<int, FindNPCActivityMeta>();

    public FindNPCActivityDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.FindNPCActivityDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; ++i)
            {
                FindNPCActivityMeta meta = new FindNPCActivityMeta();
                meta.Init(jd[i]);
                // Add throws on a repeated Id, so each id may appear only once in the table.
                _dictData.Add(meta.Id, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        FindNPCActivityMeta meta;
        // A missing Id leaves meta null, so callers get null.
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();
        foreach (FindNPCActivityMeta meta in _dictData.Values)
        {
            metas.Add(meta);
        }
        return metas;
    }
}
