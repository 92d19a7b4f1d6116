/*
 * Keeps fly point rows keyed by FlyPointID, filled once from the table in the constructor. Query
 * returns null for an unknown id, and QueryAll collects all rows into a new list.
 */
#region
using System.Collections.Generic;
using LitJson;
#endregion

//翅膀飞行点数据Meta
public class WingFlyPointDao : DaoBase
{
    public Dictionary<int, WingFlyPointMeta> _dictData = new();
    public WingFlyPointDao()
    {
        var jsonData = DaoManager.Instance.GetDB(DBName.WingFlyPointDB);
        if (jsonData != null)
            for (var i = 0; i < jsonData.Count; ++i)
            {
                var meta = new WingFlyPointMeta();
                meta.Init(jsonData[i]);
                // A duplicate FlyPointID throws during construction.
                _dictData.Add(meta.FlyPointID, meta);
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
