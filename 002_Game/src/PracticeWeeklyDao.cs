/*
 * Loads weekly practice rows into a long-keyed dictionary by IDX and serves lookups by that index.
 */
using System.Collections.Generic;
using LitJson;
public class PracticeWeeklyDao : DaoBase
{
    public Dictionary<long, PracticeWeeklyMeta> _dictData = new Dictionary<long, PracticeWeeklyMeta>();

    public PracticeWeeklyDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.PracticeWeeklyDB);
        if (json != null)
        {

            for (int i = 0, count = json.Count; i < count; i++)
            {
                var meta = new PracticeWeeklyMeta();
                meta.Init(json[i]);
                // A repeated IDX makes Add throw and ends construction.
                _dictData.Add(meta.IDX, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        // Widens the int key to long. Unknown indexes return null.
        long idx = key;
        PracticeWeeklyMeta meta;
        _dictData.TryGetValue(idx, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        // Builds a new list on each call.
        var queryAllResult = new List<IMeta>();
        foreach (var meta in _dictData.Values) queryAllResult.Add(meta);
        return queryAllResult;
    }
}
