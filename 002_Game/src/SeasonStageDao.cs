/*
 * Loads the season stage table from DaoManager at construction into a dictionary keyed by
 * SeasonstageId. QueryAllBySeason picks out the stages that belong to one season.
 */
using System.Collections.Generic;

public class SeasonStageDao : DaoBase
{
    public Dictionary<int, SeasonStageMeta> _dictData = new Dictionary<int, SeasonStageMeta>();

    public SeasonStageDao()
    {
        var jsonData = Singleton<DaoManager>.Instance.GetDB(DBName.SeasonStageDB);
        if (jsonData != null)
        {
            for (int i = 0, iMax = jsonData.Count; i < iMax; i++)
            {
                var meta = new SeasonStageMeta();
                meta.Init(jsonData[i]);
                // Add throws on a repeated SeasonstageId, so each stage needs its own id.
                _dictData.Add(meta.SeasonstageId, meta);
            }
        }
    }


    public override IMeta Query(int key) //@
    {
        SeasonStageMeta meta = null;
        _dictData.TryGetValue(key, out meta);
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
    /// Scans every row and returns a new list of the stages whose SeasonId equals season. The list
    /// is empty when no stage matches.
    /// </summary>
    public List<SeasonStageMeta> QueryAllBySeason(int season) //@
    {
        var list = new List<SeasonStageMeta>();
        foreach (SeasonStageMeta meta in _dictData.Values)
        {
            if (meta.SeasonId == season) list.Add(meta);
        }
        return list;
    }
}
