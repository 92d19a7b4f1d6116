/*
 * Loads every achievement row from the achievement table into per-season lists at construction,
 * then answers lookups from those lists. Query rebuilds a composite id for each stored entry with
 * ConvertId and returns the first match, so a lookup scans every season. QueryAll flattens the
 * lists, and QueryBySeasonId returns one season's list.
 */
using System.Collections.Generic;

public class AchievementDao : DaoBase
{
    //根据 AchievementMeta.seasonId 分组，每个 seasonId 对应一组 AchievementMeta 列表
    public Dictionary<int, List<AchievementMeta>> _dictData = new Dictionary<int, List<AchievementMeta>>();

    public AchievementDao()
    {
        var db = Singleton<DaoManager>.Instance.GetDB(DBName.AchievementDB);
        if (db != null)
        {
            for (int i = 0; i < db.Count; i++)
            {
                var meta = new AchievementMeta();
                meta.Init(db[i]);

                //根据 seasonId 分组
                if (!_dictData.ContainsKey(meta.SeasonId))
                {
                    _dictData[meta.SeasonId] = new List<AchievementMeta>();
                }
                _dictData[meta.SeasonId].Add(meta);
            }
        }
    }

    /// <summary>
    /// Packs three ids into one number: season 2, achievement 15 and task 3 give 20000000 + 150000
    /// + 3 = 20150003.
    /// </summary>
    public static long ConvertId(int seasonId, int achievementId, int taskId)
    {
        return seasonId * 10000000 + achievementId * 10000 + taskId;
    }

    public override IMeta Query(long key)
    {
        //遍历所有 seasonId 对应的 AchievementMeta 列表
        foreach (var seasonList in _dictData.Values)
        {
            for (int i = 0, n = seasonList.Count; i < n; i++)
            {
                if (ConvertId(seasonList[i].SeasonId, seasonList[i].AchievementId, seasonList[i].TaskId) == key)
                {
                    return seasonList[i];
                }
            }
        }
        return null;
    }
    public override List<IMeta> QueryAll()
    {
        List<IMeta> list = new List<IMeta>();
        foreach (var seasonList in _dictData.Values)
        {
            list.AddRange(seasonList);
        }
        return list;
    }
    
    /// <summary>
    /// Returns the stored list itself, so changes to it alter this DAO's data; an unknown season
    /// gives null.
    /// </summary>
    public List<AchievementMeta> QueryBySeasonId(int seasonId)
    {
        if (_dictData.ContainsKey(seasonId))
        {
            return _dictData[seasonId];
        }
        return null;
    }
}
