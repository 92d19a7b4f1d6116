///this file is auto generate do not edit
using System.Collections.Generic;
using LitJson;

public class MapReliveDao : DaoBase
{
    public Dictionary<long, MapReliveMeta> _dictData = new Dictionary<long, MapReliveMeta>();
    public Dictionary<string, int> _dictCount = new Dictionary<string, int>();

    public MapReliveDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.MapReliveDB);
        if (json != null)
        {
            for (int i = 0, cnt = json.Count; i < cnt; ++i)
            {
                MapReliveMeta meta = new MapReliveMeta();
                meta.Init(json[i]);
                _dictData.Add(meta.Idx, meta);

                if (!_dictCount.ContainsKey(meta.Code1))
                {
                    _dictCount.Add(meta.Code1, 0);
                }
                _dictCount[meta.Code1]++;
            }
        }
    }

    public override IMeta Query(int key)
    {
        long index = key;
        MapReliveMeta ret;
        _dictData.TryGetValue(index, out ret);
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

    public int GetMapReliveCount(string mapCode)
    {
        int count;
        _dictCount.TryGetValue(mapCode, out count);

        return count;
    }
}
