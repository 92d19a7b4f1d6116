///this file is auto generate do not edit
using System.Collections.Generic;
using LitJson;

public class MonsterInvadeTypeDao : DaoBase
{
    public Dictionary<long, MonsterInvadeTypeMeta> _dictData = new Dictionary<long, MonsterInvadeTypeMeta>();

    public MonsterInvadeTypeDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.MonsterInvadeTypeDB);
        if (json != null)
        {
            for (int i = 0, cnt = json.Count; i < cnt; ++i)
            {
                MonsterInvadeTypeMeta meta = new MonsterInvadeTypeMeta();
                meta.Init(json[i]);
                _dictData.Add(meta.RewardType, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        long index = key;
        MonsterInvadeTypeMeta ret;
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
}
