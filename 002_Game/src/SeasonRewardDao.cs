/*
 * Groups the season reward rows by RewardId, with each key holding a list in table order. Query
 * takes a GameData holding "rewardId", "rankType" and "rank" and finds the row covering that rank.
 * QueryByRankType returns every row of one rank type inside a reward group.
 */
using System;
using System.Collections.Generic;

public class SeasonRewardDao : DaoBase
{
    public Dictionary<int, List<SeasonRewardMeta>> _dictData = new Dictionary<int, List<SeasonRewardMeta>>();

    public SeasonRewardDao()
    {
        var jsonData = Singleton<DaoManager>.Instance.GetDB(DBName.SeasonRewardDB);
        if (jsonData != null)
        {
            for (int i = 0, iMax = jsonData.Count; i < iMax; i++)
            {
                var meta = new SeasonRewardMeta();
                meta.Init(jsonData[i]);
                // The first row with a RewardId starts a new list, and every later row with that
                // id is appended to it.
                if (_dictData.ContainsKey(meta.RewardId))
                {
                    _dictData[meta.RewardId].Add(meta);
                }
                else
                {
                    _dictData.Add(meta.RewardId,new List<SeasonRewardMeta>(){meta});
                }
            }
        }
    }


    /// <summary>
    /// Scans the group for rewardId and returns the first row whose Type equals rankType and whose
    /// Rank pair brackets rank, both ends included. For example, rank 5 matches a row with Rank [4,
    /// 10]. The method returns null if the group is missing or no row matches. When ranges overlap,
    /// the earlier row in table order wins.
    /// </summary>
    public override IMeta Query(GameData key) //@
    {
        GameData criteria = key;
        int rewardId = (int)criteria["rewardId"];
        int rankType = (int)criteria["rankType"];
        int rank = (int)criteria["rank"];

        List<SeasonRewardMeta> list;
        if (_dictData.TryGetValue(rewardId,out list))
        {
            foreach (var meta in list)
            {
                if (meta.Type == rankType && rank >= meta.Rank[0] && rank <= meta.Rank[1])
                {
                    return meta;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Flattens all groups into one new list, with each group's rows kept in table order.
    /// </summary>
    public override List<IMeta> QueryAll() //@
    {
        var list = new List<IMeta>();
        foreach (var metas in _dictData.Values)
        {
            foreach (IMeta meta in metas)
            {
                list.Add(meta);
            }
        }
        return list;
    }

    /// <summary>
    /// Returns a new list of the rows in the rewardId group whose Type equals rankType, kept in
    /// table order. The list is empty when the group is missing or no row matches.
    /// </summary>
    public List<SeasonRewardMeta> QueryByRankType(int rewardId, int rankType) //@
    {
        List<SeasonRewardMeta> result = new List<SeasonRewardMeta>();

        List<SeasonRewardMeta> list;
        if (_dictData.TryGetValue(rewardId, out list))
        {
            foreach (var meta in list)
            {
                if (meta.Type == rankType)
                {
                    result.Add(meta);
                }
            }
        }

        return result;
    }
}
