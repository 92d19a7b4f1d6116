/*
 * Loads prompt rows keyed by ID and returns single rows or the whole set.
 */
using System.Collections.Generic;
using LitJson;
public class PromptDao : DaoBase
{
    public Dictionary<int, PromptMeta> _dictData = new Dictionary<int, PromptMeta>();

    public PromptDao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.PromptDB);
        if (json != null)
        {

            for (int i = 0, count = json.Count; i < count; i++)
            {
                var meta = new PromptMeta();
                meta.Init(json[i]);
                // Duplicate IDs make Add throw and stop construction.
                _dictData.Add(meta.ID, meta);
            }
        }
    }

    /// <summary>
    /// Unknown IDs return null.
    /// </summary>
    public override IMeta Query(int key)
    {
        PromptMeta meta;
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        // Each call builds a new list, so changing the list does not touch the cache, though the
        // row objects in it are shared.
        var queryAllResult = new List<IMeta>();
        foreach (var meta in _dictData.Values) queryAllResult.Add(meta);
        return queryAllResult;
    }
}
