/*
 * Loads daily practice rows keyed by Idx. Besides lookup by Idx, a row can be found by season
 * stage and event type through a linear scan.
 */
using System.Collections.Generic;
using LitJson;
public class PracticeDailyDao : DaoBase
{
    public Dictionary<int, PracticeDailyMeta> _dictData = new Dictionary<int, PracticeDailyMeta>();

    public PracticeDailyDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.PracticeDailyDB);
        if (json != null)
        {
            for (int i = 0, count = json.Count; i < count; i++)
            {
                var meta = new PracticeDailyMeta();
                meta.Init(json[i]);
                // Duplicate Idx values make Add throw out of the constructor.
                _dictData.Add(meta.Idx, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        PracticeDailyMeta meta;
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        var queryAllResult = new List<IMeta>();
        foreach (var meta in _dictData.Values) queryAllResult.Add(meta);
        return queryAllResult;
    }

    /// <summary>
    /// Returns the first row whose SeasonStageId and EventType both match, or null. If several rows
    /// match, which one comes first follows dictionary enumeration order.
    /// </summary>
    public PracticeDailyMeta QueryBySeaonStageAndType(int seasonStage, int type)
    {
        foreach (PracticeDailyMeta item in _dictData.Values)
        {
            PracticeDailyMeta meta = item;
            if (meta.SeasonStageId == seasonStage && meta.EventType == type)
            {
                return meta;
            }
        }
        return null;
    }
}
