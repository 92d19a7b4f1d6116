/*
 * Builds a WingIdx-keyed dictionary from the wing table at construction and leaves it empty when
 * no table data comes back. Query returns null for unknown indexes, and QueryAll returns a fresh
 * list of all rows.
 */
#region
using System.Collections.Generic;
using LitJson;
#endregion

//翅膀数据Meta
public class WingDao : DaoBase
{
    public Dictionary<int, WingMeta> _dictData = new();
    public WingDao()
    {
        var jsonData = DaoManager.Instance.GetDB(DBName.WingDB);
        if (jsonData != null)
            for (var i = 0; i < jsonData.Count; ++i)
            {
                var meta = new WingMeta();
                meta.Init(jsonData[i]);
                // A duplicate WingIdx throws here.
                _dictData.Add(meta.WingIdx, meta);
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
