/*
 * Loads the Championship database into a dictionary keyed by SeasonId. Query fetches one season,
 * and QueryAll returns every season in a new list. A repeated SeasonId makes Dictionary.Add throw.
 */
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;
using UnityEngine;


/// <summary>
/// 存放csv表Championship.csv读取的数据
/// </summary>
public class ChampionshipDao : DaoBase
{
    public Dictionary<int, ChampionshipMeta> _dictData = new Dictionary<int, ChampionshipMeta>();
    public ChampionshipDao()
    {
        JsonData arrayData = DaoManager.Instance.GetDB(DBName.ChampionshipDB);
        if (arrayData != null)
        {
            for (int i = 0, cnt = arrayData.Count; i < cnt; i++)
            {
                ChampionshipMeta meta = new ChampionshipMeta();
                meta.Init(arrayData[i]);
                _dictData.Add(meta.SeasonId, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        // A season that is not present gives back no meta instead of throwing.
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
