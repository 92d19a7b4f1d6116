/*
 * Loads wing model rows keyed by ModelIdx once, at construction. Query returns the row for an
 * index or null, and QueryAll returns all rows in a new list.
 */
#region
using System.Collections.Generic;
using LitJson;
#endregion

//翅膀模型数据Meta
public class WingModelDao : DaoBase
{
    public Dictionary<int, WingModelMeta> _dictData = new();
    public WingModelDao()
    {
        var jsonData = DaoManager.Instance.GetDB(DBName.WingModelDB);
        if (jsonData != null)
            for (var i = 0; i < jsonData.Count; ++i)
            {
                var meta = new WingModelMeta();
                meta.Init(jsonData[i]);
                // A ModelIdx that appears twice throws here.
                _dictData.Add(meta.ModelIdx, meta);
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
