/*
 * Loads the riding book table from DaoManager at construction into a dictionary keyed by Level.
 * Query returns the row for a level, or null when that level is absent.
 */
using System.Collections.Generic;

public class RidingBookDao : DaoBase
{
    public Dictionary<int, RidingBookMeta> _dictData = new Dictionary<int, RidingBookMeta>();

    public RidingBookDao()
    {
        var jsonData = Singleton<DaoManager>.Instance.GetDB(DBName.RidingBookDB);
        if (jsonData != null)
        {
            for (int i = 0, iMax = jsonData.Count; i < iMax; i++)
            {
                var meta = new RidingBookMeta();
                meta.Init(jsonData[i]);
                // Add throws on a repeated Level, so each level appears once.
                _dictData.Add(meta.Level, meta);
            }
        }
    }


    public override IMeta Query(int key) //@
    {
        RidingBookMeta meta = null;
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
