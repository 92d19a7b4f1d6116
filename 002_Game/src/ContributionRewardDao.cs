/*
 * Groups contribution-reward rows by RewardId, each group being a list of rank bands in table
 * order. Query takes a GameData carrying "rewardId" and "rank". It returns the first band of that
 * reward whose inclusive range holds the rank. QueryByRewardId and QueryAll copy rows into new
 * lists, so callers can change those lists without touching the stored groups.
 */
using System.Collections.Generic;
public class ContributionRewardDao : DaoBase
{
    //<RewardId,List<Meta>>
    public Dictionary<int, List<ContributionRewardMeta>> _dictData = new Dictionary<int, List<ContributionRewardMeta>>();
    public ContributionRewardDao()
    {
        var db = DaoManager.Instance.GetDB(DBName.ContributionRewardDB);

        if (db != null)
        {
            for (int i = 0, j = db.Count; i < j; ++i)
            {
                ContributionRewardMeta meta = new ContributionRewardMeta();
                meta.Init(db[i]);
                // Rows sharing a RewardId append to one list, so table order decides which band
                // wins when ranges overlap.
                if (_dictData.ContainsKey(meta.RewardId))
                {
                    _dictData[meta.RewardId].Add(meta);
                }
                else
                {
                    _dictData.Add(meta.RewardId, new List<ContributionRewardMeta>() { meta });
                }
            }
        }
    }

    public override IMeta Query(GameData key)
    {
        GameData data = key ;
        // Both entries are cast straight to int, so the GameData must carry both under exactly
        // these names.
        int rewardId = (int)data["rewardId"];
        int rank = (int)data["rank"];
        List<ContributionRewardMeta> rankMetaList;
        if(_dictData.TryGetValue(rewardId, out rankMetaList))
        {
            foreach (var item in rankMetaList)
            {
                // Rank holds an inclusive pair. With Rank [4, 10], ranks 4 through 10 match and
                // rank 11 does not. If no band matches or the reward id is unknown, null is
                // returned.
                if(rank >= item.Rank[0] && rank <= item.Rank[1])
                {
                    return item;
                }
            }
        }
        return null;
    }

    public List<ContributionRewardMeta> QueryByRewardId(int rewardId)
    {
        // An unknown reward id yields an empty list, not null.
        List<ContributionRewardMeta> metas = new List<ContributionRewardMeta>();
        List<ContributionRewardMeta> rankMetaList;
        if (_dictData.TryGetValue(rewardId, out rankMetaList))
        {
            foreach (var item in rankMetaList)
            {
                metas.Add(item);
            }
        }
        return metas;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();
        foreach (var item in _dictData.Values)
        {
            foreach (var meta in item)
            {
                metas.Add(meta);
            }
        }
        return metas;
    }

}
