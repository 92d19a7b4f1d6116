///this file is auto generate do not edit
using System.Collections.Generic;
using LitJson;

public class MonsterInvadeNPCDao : DaoBase
{
    public Dictionary<long, MonsterInvadeNPCMeta> _dictData = new Dictionary<long, MonsterInvadeNPCMeta>();

    public MonsterInvadeNPCDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.MonsterInvadeNPCDB);
        if (json != null)
        {
            for (int i = 0, cnt = json.Count; i < cnt; ++i)
            {
                MonsterInvadeNPCMeta meta = new MonsterInvadeNPCMeta();
                meta.Init(json[i]);
                _dictData.Add(meta.NPCId, meta);
            }
        }
    }
    
    public override IMeta Query(int key)
    {
        long index = key;
        MonsterInvadeNPCMeta ret;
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

    public List<MonsterInvadeNPCMeta> QueryByNpcGroup(int groupId)
    {
        List<MonsterInvadeNPCMeta> lstMonsterInvadeNPC = new List<MonsterInvadeNPCMeta>();
        foreach (var monsterInvadeNpc in _dictData)
        {
            if (monsterInvadeNpc.Value.NPCGroup == groupId)
            {
                lstMonsterInvadeNPC.Add(monsterInvadeNpc.Value);
            }
        }
        return lstMonsterInvadeNPC;
    }
}
