/*
 * Loads championship stage rows keyed by GroupId and Stage packed into one number. A repeated key
 * is skipped silently, so the first row for a group and stage is kept. Callers pack keys with the
 * static ConvertId before calling Query.
 */
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;
using UnityEngine;


/// <summary>
/// 存放csv表ChampionshipStage.csv读取的数据
/// </summary>
public class ChampionshipStageDao : DaoBase
{
    public Dictionary<int, ChampionshipStageMeta> _dictData = new Dictionary<int, ChampionshipStageMeta>();
    public ChampionshipStageDao()
    {
        JsonData arrayData = DaoManager.Instance.GetDB(DBName.ChampionshipStageDB);
        if (arrayData != null)
        {
            for (int i = 0, cnt = arrayData.Count; i < cnt; i++)
            {
                ChampionshipStageMeta meta = new ChampionshipStageMeta();
                meta.Init(arrayData[i]);
                int id = ConvertId(meta.GroupId, meta.Stage);
                // Unlike most sibling loaders, a duplicate here neither throws nor logs.
                if (!_dictData.ContainsKey(id))
                {
                    _dictData.Add(id, meta);
                }
            }
        }
    }

    /// <summary>
    /// Group 3, stage 12 gives 30012. Stage must stay 0–9999 to avoid reaching the group field.
    /// </summary>
    public static int ConvertId(int groupId, int stage)
    {
        return groupId * 10000 + stage;
    }
    
    public override IMeta Query(int key)
    {
        _dictData.TryGetValue(key, out var meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> list = new List<IMeta>();
        foreach (var meta in _dictData.Values)
        {
            list.Add(meta);
        }

        return list;
    }
}
