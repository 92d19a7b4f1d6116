/*
 * Groups the season ranking reward rows by RewardId, with each key holding a list of rows in table
 * order. Because of this grouping, single-row Query always returns null. Callers read a group with
 * QueryAllByRewardId or read every row with QueryAll.
 */
using System.Collections.Generic;

public class SeasonRankingRewardDao : DaoBase
{
    public Dictionary<int, List<SeasonRankingRewardMeta>> _dictData = new Dictionary<int, List<SeasonRankingRewardMeta>>();

    public SeasonRankingRewardDao()
    {
        var jsonData = Singleton<DaoManager>.Instance.GetDB(DBName.SeasonRankingRewardDB);
        if (jsonData != null)
        {
            for (int i = 0, iMax = jsonData.Count; i < iMax; i++)
            {
                var meta = new SeasonRankingRewardMeta();
                meta.Init(jsonData[i]);
                // The list for a RewardId is created the first time that id appears, and every
                // later row with the same id is appended to it.
                if (!_dictData.ContainsKey(meta.RewardId))
                {
                    _dictData.Add(meta.RewardId, new List<SeasonRankingRewardMeta>());
                }
                _dictData[meta.RewardId].Add(meta);
            }
        }
    }


    public override IMeta Query(int key) //@
    {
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
    /// Returns the stored list itself rather than a copy, or null when the RewardId is absent.
    /// </summary>
    public List<SeasonRankingRewardMeta> QueryAllByRewardId(int rewardId) //@
    {
        List<SeasonRankingRewardMeta> ret;
        _dictData.TryGetValue(rewardId, out ret);

        return ret;
    }
}
