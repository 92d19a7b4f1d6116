/*
 * Groups CommonRanking rows by RewardId. Each group lists rank bands in load order. Query takes a
 * GameData carrying a reward ID and a rank, and returns the first band in that group containing
 * the rank. QueryAll flattens every group, and QueryAllByRewardId copies a single group.
 */
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;
using UnityEngine;


/// <summary>
/// 存放csv表CommonRanking.csv读取的数据
/// </summary>
public class CommonRankingDao : DaoBase
{
    public Dictionary<long, List<CommonRankingMeta>> _dictData = new Dictionary<long, List<CommonRankingMeta>>();
    public CommonRankingDao()
    {
        JsonData arrayData = DaoManager.Instance.GetDB(DBName.CommonRankingDB);
        if (arrayData != null)
        {
            for (int i = 0, cnt = arrayData.Count; i < cnt; i++)
            {
                CommonRankingMeta meta = new CommonRankingMeta();
                meta.Init(arrayData[i]);
                if (!_dictData.ContainsKey(meta.RewardId))
                {
                    _dictData.Add(meta.RewardId, new List<CommonRankingMeta>());
                }
                _dictData[meta.RewardId].Add(meta);
            }
        }
    }

    /// <summary>
    /// Bands are checked in load order and bounds are inclusive. With bands [1,1], [2,3] and
    /// [4,10], rank 3 matches the second band and rank 11 matches none. Rank must hold at least two
    /// entries.
    /// </summary>
    public override IMeta Query(GameData key)
    {
        GameData data = key;
        // Both fields are read by name and cast to int; the int rewardId widens to the long
        // dictionary key.
        int rewardId = (int)data["rewardId"];;
        int rank = (int)data["rank"];
        if (_dictData.TryGetValue(rewardId, out var list))
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (rank >= list[i].Rank[0] && rank <= list[i].Rank[1])
                {
                    return list[i];
                }
            }
        }

        // Reached when the reward ID is unknown or no band covers the rank.
        return null;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> list = new List<IMeta>();
        // Walks every group in turn, so the result holds all rows in group order.
        foreach (var metas in _dictData.Values)
        {
            foreach (var meta in metas)
            {
                list.Add(meta);
            }
        }

        return list;
    }

    /// <summary>
    /// Returns a new list, so callers can change it freely; an unknown ID gives an empty list
    /// rather than null.
    /// </summary>
    public List<CommonRankingMeta> QueryAllByRewardId(int id)
    {
        List<CommonRankingMeta> list = new List<CommonRankingMeta>();
        if (_dictData.TryGetValue(id, out var llist))
        {
            foreach (var meta in llist)
            {
                list.Add(meta);
            }
        }

        return list;
    }
}
