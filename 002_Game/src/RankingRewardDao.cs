/*
 * Loads the ranking reward table from DaoManager once, at construction, into a dictionary keyed by
 * RewardID. All lookups are then served from that dictionary. If several rows share a RewardID,
 * only the first row in table order is kept.
 */
using System.Collections.Generic;

public class RankingRewardDao : DaoBase
{
    public Dictionary<long, RankingRewardMeta> _dictData = new Dictionary<long, RankingRewardMeta>();

    public RankingRewardDao()
    {
        var jsonData = Singleton<DaoManager>.Instance.GetDB(DBName.RankingRewardDB);
        if (jsonData != null)
        {
            for (int i = 0; i < jsonData.Count; i++)
            {
                var meta = new RankingRewardMeta();
                meta.Init(jsonData[i]);
                RankingRewardMeta check;
                // Checking with TryGetValue before adding means a repeated RewardID is skipped
                // instead of making Add throw.
                if (!_dictData.TryGetValue(meta.RewardID, out check))
                {
                    _dictData.Add(meta.RewardID, meta);
                }
            }
        }
    }


    public override IMeta Query(int key) //@
    {
        // The dictionary uses long keys, so the int key is widened before the lookup.
        long iKey = key;

        RankingRewardMeta meta = null;
        _dictData.TryGetValue(iKey, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll() //@
    {
        var list = new List<IMeta>();
        foreach (IMeta meta in _dictData.Values)
        {
            list.Add(meta);
        }
        return list;
    }


    /// <summary>
    /// The scan casts each long key to int and compares it with rewardId. Keys are unique, so the
    /// returned list holds at most one meta and is empty when nothing matches.
    /// </summary>
    public List<RankingRewardMeta> QueryAllByRewardId(int rewardId) //@
    {
        var list = new List<RankingRewardMeta>();
        foreach (var entry in _dictData)
        {
            if ((int)entry.Key == rewardId)
            {
                list.Add(entry.Value);
            }
        }
        return list;
    }
}
