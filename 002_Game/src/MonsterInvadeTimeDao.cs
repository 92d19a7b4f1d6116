///this file is auto generate do not edit
using System;
using System.Collections.Generic;
using LitJson;

public class MonsterInvadeTimeDao : DaoBase
{
    public Dictionary<int, List<MonsterInvadeTimeMeta>> _dictData = new Dictionary<int, List<MonsterInvadeTimeMeta>>();

    public MonsterInvadeTimeDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.MonsterInvadeTimeDB);
        if (json != null)
        {
            MonsterInvadeTimeMeta meta = null;
            try {
                List<SeasonStageMeta> seasonStageMeta = SeasonModel.Instance.GetCurSeasonAllStageMeta();
                List<int> monsterInvadeId = new List<int>();
                for (int i = 0; i < seasonStageMeta.Count; i++) {
                    int id = seasonStageMeta[i].MonsterInvadeId;
                    if (!monsterInvadeId.Contains(id))
                    {
                        monsterInvadeId.Add(seasonStageMeta[i].MonsterInvadeId);
                    }
                }
                
                for (int i = 0, cnt = json.Count; i < cnt; ++i)
                {
                    int id = (int)json[i]["GroupId"];
                    if (monsterInvadeId.Contains(id)) {
                        meta = new MonsterInvadeTimeMeta();
                        meta.Init(json[i]);
                        List<MonsterInvadeTimeMeta> mapIdMonsterInvadeTimeMetaList;
                        if (!_dictData.TryGetValue(meta.MapId, out mapIdMonsterInvadeTimeMetaList))
                        {
                            mapIdMonsterInvadeTimeMetaList = new List<MonsterInvadeTimeMeta>();
                            _dictData.Add(meta.MapId,mapIdMonsterInvadeTimeMetaList);
                        }
                        mapIdMonsterInvadeTimeMetaList.Add(meta);
                    }
                }
            }
            catch(Exception e) {
                Logger.LogError($"初始化配置(MonsterInvadeTimeDB)失败 MapId:{meta?.MapId}\n{e.Message}");
            }
        }
    }

    public override IMeta Query(int key)
    {
        return null;
    }
    
    public override List<IMeta> QueryAll()
    {
        List<IMeta> list = new List<IMeta>();
        foreach (List<MonsterInvadeTimeMeta> metaList in _dictData.Values)
        {
            foreach (IMeta meta in metaList)
            {
                list.Add(meta);
            }
        }
        return list;
    }
    
    public List<MonsterInvadeTimeMeta> QueryAllByMapId()
    {
        string mapId = MonsterSiegeModel.Instance.GetMapId();
        int key = int.Parse(mapId);
        if (_dictData.ContainsKey(key))
        {
            return _dictData[key];
        }

        SeasonStageMeta meta = SeasonModel.Instance.GetCurStageMeta();
        Logger.LogError($"当前赛季阶段怪物配置<MonsterInvadeTime>获取异常 MapId : {mapId} MonsterInvadeId : {meta.MonsterInvadeId}");
        return null;
    }
}
