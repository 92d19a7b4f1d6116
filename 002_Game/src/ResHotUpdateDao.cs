/*
 * Loads the hot-update resource table into a dictionary keyed by the Path string. Query looks up a
 * row by exact path and returns null when no row has that path.
 */
using System.Collections.Generic;

public class ResHotUpdateDao : DaoBase
{
    public Dictionary<string, ResHotUpdateMeta> _dictData = new Dictionary<string, ResHotUpdateMeta>();

    public ResHotUpdateDao()
    {
        var jsonData = Singleton<DaoManager>.Instance.GetDB(DBName.ResHotUpdateDB);
        if (jsonData != null)
        {
            for (int i = 0, iMax = jsonData.Count; i < iMax; i++)
            {
                var meta = new ResHotUpdateMeta();
                meta.Init(jsonData[i]);
                // Add throws if two rows share a Path, and a null Path would also throw.
                _dictData.Add(meta.Path, meta);
            }
        }
    }


    public override IMeta Query(string key) //@
    {
        string iKey = key;

        ResHotUpdateMeta meta = null;
        _dictData.TryGetValue(iKey, out meta);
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
