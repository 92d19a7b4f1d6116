/*
 * Loads task rows keyed by TaskId, keeping one row per task.
 */
using System.Collections.Generic;
using LitJson;
public class PurifyOklaTaskDao : DaoBase
{
    public Dictionary<int, PurifyOklaTaskMeta> _dictData = new Dictionary<int, PurifyOklaTaskMeta>();

    public PurifyOklaTaskDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.PurifyOklaTaskDB);
        if (json != null)
        {
            for (int i = 0, count = json.Count; i < count; i++)
            {
                var meta = new PurifyOklaTaskMeta();
                meta.Init(json[i]);
                // This check tolerates repeated TaskIds: the first row in table order wins, and
                // later duplicates are dropped without any message.
                if (!_dictData.ContainsKey(meta.TaskId))
                {
                    _dictData.Add(meta.TaskId, meta);
                }
            }
        }
    }

    /// <summary>
    /// Returns null for unknown task IDs.
    /// </summary>
    public override IMeta Query(int key)
    {
        PurifyOklaTaskMeta meta;
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        // Builds a new list each call; the row objects are shared with the cache.
        var queryAllResult = new List<IMeta>();
        foreach (var meta in _dictData.Values) queryAllResult.Add(meta);
        return queryAllResult;
    }
}
