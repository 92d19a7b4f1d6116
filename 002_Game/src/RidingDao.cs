/*
 * Loads the riding table into a dictionary keyed by RidingIdx. Query returns null for an unknown
 * index.
 */
using System.Collections.Generic;

public class RidingDao : DaoBase
{
    public Dictionary<int, RidingMeta> _dictData = new Dictionary<int, RidingMeta>();

    public RidingDao()
    {
        var jsonData = Singleton<DaoManager>.Instance.GetDB(DBName.RidingDB);
        if (jsonData != null)
        {
            for (int i = 0, iMax = jsonData.Count; i < iMax; i++)
            {
                var meta = new RidingMeta();
                meta.Init(jsonData[i]);
                // Add throws if two rows share a RidingIdx.
                _dictData.Add(meta.RidingIdx, meta);
            }
        }
    }


    public override IMeta Query(int key) //@
    {
        RidingMeta meta = null;
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll() //@
    {
        var list = new List<IMeta>();
        foreach (IMeta meta in _dictData.Values)
        {
            list.Add(meta);
        }
        return list;
    }
}
