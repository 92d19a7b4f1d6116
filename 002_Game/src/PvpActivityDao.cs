/*
 * Loads PVP activity rows into a long-keyed dictionary by Idx.
 */
using System.Collections.Generic;
using LitJson;
public class PvpActivityDao : DaoBase
{
    public Dictionary<long, PvpActivityMeta> _dictData = new Dictionary<long, PvpActivityMeta>();

    public PvpActivityDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.PvpActivityDB);
        if (json != null)
        {

            for (int i = 0, count = json.Count; i < count; i++)
            {
                var meta = new PvpActivityMeta();
                meta.Init(json[i]);
                // Duplicate Idx values make Add throw and abort loading.
                _dictData.Add(meta.Idx, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        // Widens the int key to long to match the dictionary. Unknown indexes return null.
        long idx = key;
        PvpActivityMeta meta;
        _dictData.TryGetValue(idx, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        // Builds a new list on each call.
        var queryAllResult = new List<IMeta>();
        foreach (var meta in _dictData.Values) queryAllResult.Add(meta);
        return queryAllResult;
    }
}
