/*
 * Fills a WingLusterIdx-keyed dictionary from the luster table once. Query maps an index to its
 * row or null, and QueryAll gathers all rows into a new list on each call.
 */
#region
using System.Collections.Generic;
using LitJson;
#endregion

//翅膀升光数据Meta
public class WingLusterDao : DaoBase
{
    public Dictionary<int, WingLusterMeta> _dictData = new();
    public WingLusterDao()
    {
        var jsonData = DaoManager.Instance.GetDB(DBName.WingLusterDB);
        if (jsonData != null)
            for (var i = 0; i < jsonData.Count; ++i)
            {
                var meta = new WingLusterMeta();
                meta.Init(jsonData[i]);
                // A repeated WingLusterIdx makes Add throw.
                _dictData.Add(meta.WingLusterIdx, meta);
            }
    }

    public override IMeta Query(int key)
    {
        _dictData.TryGetValue(key, out var data);
        return data;
    }

    public override List<IMeta> QueryAll()
    {
        var metas = new List<IMeta>();
        foreach (var item in _dictData.Values) metas.Add(item);
        return metas;
    }
}
