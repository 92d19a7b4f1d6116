///this file is auto generate do not edit
using System.Collections.Generic;
using LitJson;

public class MapDynamicBlockDao : DaoBase
{
    public Dictionary<int, MapDynamicBlockMeta> _dictData = new Dictionary<int, MapDynamicBlockMeta>();

    public MapDynamicBlockDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.MapDynamicBlockDB);
        if (json != null)
        {
            for (int i = 0, cnt = json.Count; i < cnt; ++i)
            {
                MapDynamicBlockMeta meta = new MapDynamicBlockMeta();
                meta.Init(json[i]);
                _dictData.Add(meta.Key, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        MapDynamicBlockMeta ret;
        _dictData.TryGetValue(key, out ret);
        return ret;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> list = new List<IMeta>();
        foreach (IMeta meta in _dictData.Values)
        {
            list.Add(meta);
        }
        return list;
    }
}
