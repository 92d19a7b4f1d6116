/*
 * Loads the season table from DaoManager at construction into a dictionary keyed by SeasonId.
 * Query returns the row for a season, or null when that season is absent.
 */
using System.Collections.Generic;

public class SeasonDao : DaoBase
{
    public Dictionary<long, SeasonMeta> _dictData = new Dictionary<long, SeasonMeta>();

    public SeasonDao()
    {
        var jsonData = Singleton<DaoManager>.Instance.GetDB(DBName.SeasonDB);
        if (jsonData != null)
        {
            for (int i = 0, iMax = jsonData.Count; i < iMax; i++)
            {
                var meta = new SeasonMeta();
                meta.Init(jsonData[i]);
                // Add throws on a repeated SeasonId, so each season needs one row.
                _dictData.Add(meta.SeasonId, meta);
            }
        }
    }


    public override IMeta Query(int key) //@
    {
        long iKey = key;

        SeasonMeta meta = null;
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
}
