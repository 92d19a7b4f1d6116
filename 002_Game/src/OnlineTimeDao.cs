/*
 * Loads online-time rows from OnlineTimeDB into a dictionary keyed by ID, with an int lookup and a
 * full listing.
 */
using LitJson;
using System.Collections.Generic;

public class OnlineTimeDao : DaoBase
{
    public Dictionary<long, OnlineTimeMeta> _dictData = new Dictionary<long, OnlineTimeMeta>();

    public OnlineTimeDao()
    {
        var jsonData = DaoManager.Instance.GetDB(DBName.OnlineTimeDB);
        if (null != jsonData)
        {
            for (int i = 0, n = jsonData.Count; i < n; ++i)
            {
                var meta = new OnlineTimeMeta();
                meta.Init(jsonData[i]);
                // A repeated ID makes Add throw and stops construction.
                _dictData.Add(meta.ID, meta);
            }
        }
    }


    public override IMeta Query(int key)
    {
        // Widens the int key to match the long-keyed dictionary.
        long convertId = key;
        OnlineTimeMeta meta = null;

        _dictData.TryGetValue(convertId, out meta);

        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();

        foreach (var meta in _dictData.Values)
        {
            metas.Add(meta);
        }

        return metas;
    }
}
