/*
 * Loads the PDD configuration table from DaoManager into a dictionary keyed by each row's ID.
 * Single-row lookups and full listings are both served from that dictionary.
 */
using System.Collections.Generic;
using LitJson;
public class PDDDao : DaoBase
{
    public Dictionary<int, PDDMeta> _dictData = new Dictionary<int, PDDMeta>();

    public PDDDao()
    {
        // A null table leaves the dictionary empty, so every Query returns null and QueryAll
        // returns an empty list.
        JsonData json = DaoManager.Instance.GetDB(DBName.PDDDB);
        if (json != null)
        {

            for (int i = 0, count = json.Count; i < count; i++)
            {
                var meta = new PDDMeta();
                meta.Init(json[i]);
                _dictData.Add(meta.ID, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        PDDMeta meta;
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
