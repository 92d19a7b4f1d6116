/*
 * Loads the activity table rows into a dictionary keyed by each row's KeyID and answers queries
 * from it. Query gives null for a missing key.
 */
using System.Collections.Generic;

public class ActivityConChargeDao : DaoBase
{
    //活动表
    public Dictionary<int, ActivityConChargeMeta> _dictData = new Dictionary<int, ActivityConChargeMeta>();

    public ActivityConChargeDao()
    {
        var db = Singleton<DaoManager>.Instance.GetDB(DBName.ActivityConChargeDB);
        if (db != null)
        {
            for (int i = 0; i < db.Count; i++)
            {
                var meta = new ActivityConChargeMeta();
                meta.Init(db[i]);
                // Dictionary.Add throws if two rows share a KeyID, which stops the constructor
                // before the remaining rows are loaded.
                _dictData.Add(meta.KeyID, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        ActivityConChargeMeta value;
        _dictData.TryGetValue(key, out value);
        return value;
    }
    public override List<IMeta> QueryAll()
    {
        List<IMeta> list = new List<IMeta>();
        foreach (IMeta meta in _dictData.Values)
        {
            list.Add(meta);
        }
        return list;
    }
}
