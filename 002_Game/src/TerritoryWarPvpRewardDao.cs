/*
 * Loads PvP reward rows grouped by reward Id, where each group is a list of score bands kept in
 * file order. Query picks the band within a group that contains a score. QueryByRewardId hands out
 * a copy of a whole group.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
public class TerritoryWarPvpRewardDao : DaoBase
{
    public Dictionary<int, List<TerritoryWarPvpRewardMeta>> _dictData = new Dictionary<int, List<TerritoryWarPvpRewardMeta>>();
    public TerritoryWarPvpRewardDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.TerritoryWarPvpRewardDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                TerritoryWarPvpRewardMeta meta = new TerritoryWarPvpRewardMeta();
                meta.Init(jsonData[i]);
                // Rows that share an Id are kept rather than rejected, so one reward id can hold
                // several score ranges.
                if (!_dictData.ContainsKey(meta.Id))
                {
                    _dictData.Add(meta.Id, new List<TerritoryWarPvpRewardMeta>() { meta });
                }
                else
                {
                    _dictData[meta.Id].Add(meta);
                }
            }
        }
    }

    /// <summary>
    /// Expects "score" and "rewardId" in the GameData. Returns the first row in file order whose
    /// IsInRange accepts the score, so overlapping ranges resolve to the earlier row. An unknown id
    /// or an unmatched score gives null.
    /// </summary>
    public override IMeta Query(GameData key)
    {
        GameData data = key;
        var score = (int)data["score"];
        var id = (int)data["rewardId"];
        _dictData.TryGetValue(id, out List<TerritoryWarPvpRewardMeta> list);
        if (list == null)
        {
            return null;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].IsInRange(score))
            {
                return list[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Flattens every group into one list, group by group.
    /// </summary>
    public override List<IMeta> QueryAll()
    {
        List<IMeta> list = new List<IMeta>();
        foreach (var item in _dictData.Values)
        {
            for (int i = 0; i < item.Count; i++)
            {
                list.Add(item[i]);
            }
        }
        return list;
    }


    /// <summary>
    /// Builds a new list, so changes the caller makes to it leave the cached group alone. An
    /// unknown id gives an empty list, not null.
    /// </summary>
    public List<TerritoryWarPvpRewardMeta> QueryByRewardId(int rewardId)
    {
        List<TerritoryWarPvpRewardMeta> list = new List<TerritoryWarPvpRewardMeta>();
        _dictData.TryGetValue(rewardId, out List<TerritoryWarPvpRewardMeta> data);
        if (data == null)
        {
            return list;
        }
        for (int i = 0; i < data.Count; i++)
        {
            list.Add(data[i]);
        }

        return list;
    }
}
