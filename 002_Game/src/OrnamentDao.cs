/*
 * Loads ornament rows from OrnamentDB into a dictionary keyed by GridIdx, with an int lookup and a
 * full listing.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class OrnamentDao : DaoBase
{
    public Dictionary<int, OrnamentMeta> _dictData = new Dictionary<int, OrnamentMeta>();
    public OrnamentDao()
    {
        var jsonData = DaoManager.Instance.GetDB(DBName.OrnamentDB);
        if (null != jsonData)
        {
            for (int i = 0, n = jsonData.Count; i < n; ++i)
            {
                var meta = new OrnamentMeta();
                meta.Init(jsonData[i]);
                // Keyed by GridIdx; a repeated grid index makes Add throw.
                _dictData.Add(meta.GridIdx, meta);
            }
        }
    }

    /// <summary>
    /// Returns null when the grid index was not loaded.
    /// </summary>
    public override IMeta Query(int key)
    {
        OrnamentMeta _out = null;
        _dictData.TryGetValue(key, out _out);
        return _out;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();

        foreach (var e in _dictData.Values)
        {
            metas.Add(e);
        }

        return metas;
    }
}
