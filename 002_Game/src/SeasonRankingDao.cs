/*
 * Loads the season ranking table into a dictionary keyed by ID. Query returns null for an unknown
 * ID, and QueryAll copies every meta into a new list.
 */
using System.Collections.Generic;

public class SeasonRankingDao : DaoBase
{
    public Dictionary<int, SeasonRankingMeta> _dictData = new Dictionary<int, SeasonRankingMeta>();

    public SeasonRankingDao()
    {
        var jsonData = Singleton<DaoManager>.Instance.GetDB(DBName.SeasonRankingDB);
        if (jsonData != null)
        {
            for (int i = 0, iMax = jsonData.Count; i < iMax; i++)
            {
                var meta = new SeasonRankingMeta();
                meta.Init(jsonData[i]);
                // Add throws on a repeated ID, so each row needs its own ID.
                _dictData.Add(meta.ID, meta);
            }
        }
    }


    public override IMeta Query(int key) //@
    {
        SeasonRankingMeta meta = null;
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
}
