/*
 * Loads global boss ranking rows from GlobalBossRankDB, keyed by ranking and group id together.
 * Query and QueryAll both read the current season stage from SeasonModel and serve only rows whose
 * group matches that stage's GlobalBossId.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// GlobalBossRank数据
/// </summary>
public class GlobalBossRankDao : DaoBase
{
    public Dictionary<long, GlobalBossRankMeta> _dictData = new Dictionary<long, GlobalBossRankMeta>();

    public GlobalBossRankDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.GlobalBossRankDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                GlobalBossRankMeta meta = new GlobalBossRankMeta();
                meta.Init(jsonData[i]);
                _dictData.Add(ConvertId(meta.TopRanking, meta.GroupId), meta);
            }
        }
    }

    /// <summary>
    /// Only the ranking comes from the caller. The current stage's GlobalBossId is used as the groupId part
    /// of the key, so the result changes when the stage changes.
    /// </summary>
    public override IMeta Query(int key)
    {
        int topRanking = key;
        SeasonStageMeta stageMeta = SeasonModel.Instance.GetCurStageMeta();
        if (stageMeta == null)
        {
            // With no current stage there is no group to match, so no row can be found.
            return null;
        }
        GlobalBossRankMeta meta;
        _dictData.TryGetValue(ConvertId(topRanking, stageMeta.GlobalBossId), out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> result = new List<IMeta>();
        SeasonStageMeta stageMeta = SeasonModel.Instance.GetCurStageMeta();
        if (stageMeta == null)
        {
            // Same no-stage case as in Query: the result is an empty list, not null.
            return result;
        }
        int globalBossId = stageMeta.GlobalBossId;
        foreach (GlobalBossRankMeta v in _dictData.Values)
        {
            if (v.GroupId == globalBossId)
            {
                result.Add(v);
            }
        }
        return result;
    }

    private long ConvertId(int topRanking, int groupId)
    {
        // Ranking fills the millions and above, and group id fills the rest; ranking 10 in group 3
        // gives 10000003. Keys stay distinct only while groupId is under 1000000.
        return topRanking * 1000000L + groupId;
    }
}
