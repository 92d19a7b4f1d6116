///this file is auto generate do not edit
using System.Collections.Generic;
using LitJson;

public class MapTransDao : DaoBase
{
    public Dictionary<int, MapTransMeta> _dictData = new Dictionary<int, MapTransMeta>();

    public MapTransDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.MapTransDB);
        if (json != null)
        {
            for (int i = 0, cnt = json.Count; i < cnt; ++i)
            {
                MapTransMeta meta = new MapTransMeta();
                meta.Init(json[i]);
                _dictData.Add(meta.Id, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        MapTransMeta ret;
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
