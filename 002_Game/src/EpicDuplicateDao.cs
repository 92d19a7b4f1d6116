/*
 * Loads the epic duplicate table into a dictionary keyed by DuplicateId when constructed, then
 * answers single lookups and full listings from memory without reading the table again.
 */
using System.Collections.Generic;
using LitJson;

public class EpicDuplicateDao : DaoBase
{
    public Dictionary<long, EpicDuplicateMeta> _dictData = new Dictionary<long, EpicDuplicateMeta>();

    public EpicDuplicateDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.EpicDuplicateDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; ++i)
            {
                EpicDuplicateMeta meta = new EpicDuplicateMeta();
                meta.Init(jsonData[i]);
                // Add throws on a repeated DuplicateId, so each id may appear only once.
                _dictData.Add(meta.DuplicateId, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        EpicDuplicateMeta meta;
        // The int key widens to long; a miss leaves meta null, which is returned.
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();
        foreach (EpicDuplicateMeta meta in _dictData.Values)
        {
            metas.Add(meta);
        }
        return metas;
    }
}
