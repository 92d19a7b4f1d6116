/*
 * Loads the monster point table from DaoManager at construction into a dictionary keyed by Id.
 * Query returns the meta for an Id, or null when the Id is absent.
 */
using System.Collections.Generic;

public class RefMonsterPointDao : DaoBase
{
    public Dictionary<int, RefMonsterPointMeta> _dictData = new Dictionary<int, RefMonsterPointMeta>();

    public RefMonsterPointDao()
    {
        var jsonData = Singleton<DaoManager>.Instance.GetDB(DBName.RefMonsterPointDB);
        if (jsonData != null)
        {
            for (int i = 0, iMax = jsonData.Count; i < iMax; i++)
            {
                var meta = new RefMonsterPointMeta();
                meta.Init(jsonData[i]);
                // Add throws on a repeated Id, so every row needs its own Id.
                _dictData.Add(meta.Id, meta);
            }
        }
    }


    public override IMeta Query(int key) //@
    {
        RefMonsterPointMeta meta = null;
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
