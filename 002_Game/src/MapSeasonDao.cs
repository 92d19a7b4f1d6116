///this file is auto generate do not edit
using System.Collections.Generic;
using LitJson;

public class MapSeasonDao : DaoBase
{
    public Dictionary<int, MapSeasonMeta> _dictData = new Dictionary<int, MapSeasonMeta>();

    public MapSeasonDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.MapSeasonDB);
        if (json != null)
        {
            for (int i = 0, cnt = json.Count; i < cnt; ++i)
            {
                MapSeasonMeta meta = new MapSeasonMeta();
                meta.Init(json[i]);
                _dictData.Add(meta.MapCode, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        MapSeasonMeta ret;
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
