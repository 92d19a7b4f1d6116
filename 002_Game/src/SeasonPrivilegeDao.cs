/*
 * Loads the season privilege table from DaoManager at construction into a dictionary keyed by
 * SeasonId, so each season has at most one privilege row. Query and QueryAll read only that
 * dictionary.
 */
using System.Collections.Generic;

public class SeasonPrivilegeDao : DaoBase
{
    public Dictionary<int, SeasonPrivilegeMeta> _dictData = new Dictionary<int, SeasonPrivilegeMeta>();

    public SeasonPrivilegeDao()
    {
        var jsonData = Singleton<DaoManager>.Instance.GetDB(DBName.SeasonPrivilegeDB);
        if (jsonData != null)
        {
            for (int i = 0, iMax = jsonData.Count; i < iMax; i++)
            {
                var meta = new SeasonPrivilegeMeta();
                meta.Init(jsonData[i]);
                // Add throws if two rows share a SeasonId.
                _dictData.Add(meta.SeasonId, meta);
            }
        }
    }


    public override IMeta Query(int key) //@
    {
        SeasonPrivilegeMeta meta = null;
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
