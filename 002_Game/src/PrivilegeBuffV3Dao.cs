/*
 * Loads privilege buff rows keyed by Id plus level range, so several rows can share an Id with
 * different level bands. GetBuffGroupId scans for the band that contains a given level.
 */
using System.Collections.Generic;
using LitJson;
public class PrivilegeBuffV3Dao : DaoBase
{
    public Dictionary<int, PrivilegeBuffV3Meta> _dictData = new Dictionary<int, PrivilegeBuffV3Meta>();

    public PrivilegeBuffV3Dao()
    {
        JsonData json = DaoManager.Instance.GetDB(DBName.PrivilegeBuffV3DB);
        if (json != null)
        {
            for (int i = 0, count = json.Count; i < count; i++)
            {
                var meta = new PrivilegeBuffV3Meta();
                meta.Init(json[i]);
                _dictData.Add(ConvertId(meta.Id, meta.LevelMin, meta.LevelMax), meta);
            }
        }
    }

    /// <summary>
    /// Id 5, LevelMin 1 and LevelMax 10 give 10*1000000 + 1*1000 + 5 = 10001005.
    /// </summary>
    public int ConvertId(int id, int lvmin, int lvmax)
    {
        return lvmax * 1000000 + lvmin * 1000 + id;
    }

    /// <summary>
    /// Expects the packed key from ConvertId, not a plain Id.
    /// </summary>
    public override IMeta Query(int key)
    {
        int idx = key;
        PrivilegeBuffV3Meta meta;
        _dictData.TryGetValue(idx, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        var queryAllResult = new List<IMeta>();
        foreach (var meta in _dictData.Values) queryAllResult.Add(meta);
        return queryAllResult;
    }

    /// <summary>
    /// Returns the first row with that Id whose inclusive LevelMin..LevelMax range holds lv, or
    /// null. With a band of 1..10, lv 10 matches and lv 11 does not.
    /// </summary>
    public PrivilegeBuffV3Meta GetBuffGroupId(int id, int lv)
    {
        foreach (var item in _dictData)
        {
            if (item.Value.Id == id)
            {
                if (lv >= item.Value.LevelMin && lv <= item.Value.LevelMax)
                {
                    return item.Value;
                }
            }
        }
        return null;
    }

}
