///this file is auto generate do not edit
using System.Collections.Generic;
using LitJson;

public class MonsterDao : DaoBase
{
    public Dictionary<int, MonsterMeta> _dictData = new Dictionary<int, MonsterMeta>();

    public MonsterDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.MonsterDB);
        if (json != null)
        {
            for (int i = 0, cnt = json.Count; i < cnt; ++i)
            {
                MonsterMeta meta = new MonsterMeta();
                meta.Init(json[i]);
                _dictData.Add(meta.MonsterIdx, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        MonsterMeta ret;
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
