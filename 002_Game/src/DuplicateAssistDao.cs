/*
 * Loads the duplicate assist table once at construction into a dictionary keyed by DuplicateId,
 * and serves single-row lookups and a full listing from it.
 */
using System.Collections.Generic;
using LitJson;

public class DuplicateAssistDao : DaoBase
{
    public Dictionary<long, DuplicateAssistMeta> _dictData = new Dictionary<long, DuplicateAssistMeta>();

    public DuplicateAssistDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.DuplicateAssistDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; ++i)
            {
                DuplicateAssistMeta meta = new DuplicateAssistMeta();
                meta.Init(jd[i]);
                // Add throws on a repeated DuplicateId, so each id may appear only once in the
                // table.
                _dictData.Add(meta.DuplicateId, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        DuplicateAssistMeta meta;
        // A missing key leaves meta null, so callers get null rather than an exception.
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();
        foreach (DuplicateAssistMeta meta in _dictData.Values)
        {
            metas.Add(meta);
        }
        return metas;
    }
}
