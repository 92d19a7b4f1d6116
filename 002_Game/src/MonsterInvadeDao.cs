///this file is auto generate do not edit
using System;
using System.Collections.Generic;
using LitJson;

public class MonsterInvadeDao : DaoBase
{
    public Dictionary<int, MonsterInvadeMeta> _dictData = new Dictionary<int, MonsterInvadeMeta>();
    public Dictionary<int, List<MonsterInvadeMeta>> _dictGroup = new Dictionary<int, List<MonsterInvadeMeta>>();

    public MonsterInvadeDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.MonsterInvadeDB);
        if (json != null)
        {
            MonsterInvadeMeta meta = null;
            try
            {
                List<SeasonStageMeta> seasonStageMeta = SeasonModel.Instance.GetCurSeasonAllStageMeta();
                List<int> monsterInvadeId = new List<int>(seasonStageMeta.Count);
                for (int i = 0; i < seasonStageMeta.Count; i++)
                {
                    int id = seasonStageMeta[i].MonsterInvadeId;
                    if (!monsterInvadeId.Contains(id))
                    {
                        monsterInvadeId.Add(seasonStageMeta[i].MonsterInvadeId);
                    }
                }

                if (monsterInvadeId.Count > 3)
                {
                    Logger.LogError("当前赛季怪物入侵阶段数量大于3，配置量较大请调整配置");
                }
                
                for (int i = 0, cnt = json.Count; i < cnt; ++i)
                {
                    int id = (int)json[i]["GroupId"];
                    if (monsterInvadeId.Contains(id))
                    {
                        meta = new MonsterInvadeMeta();
                        meta.Init(json[i]);
                        _dictData.Add(meta.MonsterID, meta);
                    }
                }
            }
            catch(Exception e)
            {
                Logger.LogError($"初始化配置(MonsterInvadeDB)失败 MonsterID:{meta?.MonsterID}\n{e.Message}");
            }
            
        }
    }

    public override IMeta Query(int key)
    {
        MonsterInvadeMeta ret;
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
    
    public List<MonsterInvadeMeta> QueryByNpcGroup(int monsterType)
    {
        List<MonsterInvadeMeta> lstMonsterInvade;
        if (!_dictGroup.TryGetValue(monsterType, out lstMonsterInvade))
        {
            lstMonsterInvade = new List<MonsterInvadeMeta>();
            _dictGroup.Add(monsterType, lstMonsterInvade);
            foreach (var monsterInvade in _dictData)
            {
                if ((int)monsterInvade.Value.MonsterType == monsterType)
                {
                    lstMonsterInvade.Add(monsterInvade.Value);
                }
            }
        }
        return lstMonsterInvade;
    }
}
