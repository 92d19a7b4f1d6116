/*
 * Loads the wing book table once into a dictionary keyed by Level. Query looks a level up and
 * returns null when it is absent, and QueryAll copies every row into a new list.
 */
#region
using System.Collections.Generic;
using LitJson;
#endregion

//翅膀图鉴数据Meta
public class WingBookDao : DaoBase
{
    public Dictionary<int, WingBookMeta> _dictData = new();
    public WingBookDao()
    {
        var jsonData = DaoManager.Instance.GetDB(DBName.WingBookDB);
        if (jsonData != null)
            for (var i = 0; i < jsonData.Count; ++i)
            {
                var meta = new WingBookMeta();
                meta.Init(jsonData[i]);
                // A repeated Level in the table makes Add throw.
                _dictData.Add(meta.Level, meta);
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
