/*
 * Loads the hot-update group table from DaoManager at construction into a dictionary keyed by
 * GroupId. Query and QueryAll read only that dictionary.
 */
using System.Collections.Generic;

public class ResHotUpdateGroupDao : DaoBase
{
    public Dictionary<int, ResHotUpdateGroupMeta> _dictData = new Dictionary<int, ResHotUpdateGroupMeta>();

    public ResHotUpdateGroupDao()
    {
        var jsonData = Singleton<DaoManager>.Instance.GetDB(DBName.ResHotUpdateGroupDB);
        if (jsonData != null)
        {
            for (int i = 0, iMax = jsonData.Count; i < iMax; i++)
            {
                var meta = new ResHotUpdateGroupMeta();
                meta.Init(jsonData[i]);
                // Add throws on a repeated GroupId, so each group needs one row.
                _dictData.Add(meta.GroupId, meta);
            }
        }
    }


    public override IMeta Query(int key) //@
    {
        int iKey = key;

        ResHotUpdateGroupMeta meta = null;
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
