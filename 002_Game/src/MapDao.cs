///this file is auto generate do not edit
using System;
using System.Collections.Generic;
using LitJson;

public class MapDao : DaoBase
{
    public Dictionary<string, MapMeta> _dictData = new Dictionary<string, MapMeta>();

    public MapDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.MapDB);
        if (json != null)
        {
            for (int i = 0, cnt = json.Count; i < cnt; ++i)
            {
                MapMeta meta = new MapMeta();
                meta.Init(json[i]);
                _dictData.Add(meta.MapCode, meta);
            }
        }
    }

    public override IMeta Query(string key)
    {
        MapMeta ret;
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
    public IMeta QueryPlayerMap(string playerMap)
    {        
        string[] strArray = playerMap.Split('_');
        if (strArray.Length == 0)
        {
            return null;
        }
        
        string mapCode = strArray[0];
        return Query(mapCode);
    }
}
