/*
 * Loads the monster activity table from DaoManager at construction into a dictionary keyed by Id.
 * Query returns null for an unknown Id, and QueryAll copies every meta into a new list.
 */
using System.Collections.Generic;

public class RefMonsterActivityDao : DaoBase
{
    public Dictionary<int, RefMonsterActivityMeta> _dictData = new Dictionary<int, RefMonsterActivityMeta>();

    public RefMonsterActivityDao()
    {
        var jsonData = Singleton<DaoManager>.Instance.GetDB(DBName.RefMonsterActivityDB);
        if (jsonData != null)
        {
            for (int i = 0, iMax = jsonData.Count; i < iMax; i++)
            {
                var meta = new RefMonsterActivityMeta();
                meta.Init(jsonData[i]);
                // Add throws if two rows share an Id, so the table must have unique Ids.
                _dictData.Add(meta.Id, meta);
            }
        }
    }


    public override IMeta Query(int key) //@
    {
        RefMonsterActivityMeta meta = null;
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
