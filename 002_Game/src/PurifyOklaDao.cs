/*
 * Loads purify rows keyed by Id. Query returns one row or null, and QueryAll returns a new list of
 * all rows.
 */
using System.Collections.Generic;
using LitJson;
public class PurifyOklaDao : DaoBase
{
    public Dictionary<int, PurifyOklaMeta> _dictData = new Dictionary<int, PurifyOklaMeta>();

    public PurifyOklaDao()
    {
        // With no table, the dictionary stays empty.
        JsonData json = DaoManager.Instance.GetDB(DBName.PurifyOklaDB);
        if (json != null)
        {
            for (int i = 0, count = json.Count; i < count; i++)
            {
                var meta = new PurifyOklaMeta();
                meta.Init(json[i]);
                // A repeated Id makes Add throw out of the constructor.
                _dictData.Add(meta.Id, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        PurifyOklaMeta meta;
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        var queryAllResult = new List<IMeta>();
        foreach (var meta in _dictData.Values) queryAllResult.Add(meta);
        return queryAllResult;
    }
}
