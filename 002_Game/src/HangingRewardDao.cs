/*
 * Reads each HangingRewardDB row into a HangingRewardMeta and keys it by GroupId, so only one row
 * per group can exist; Query returns that row or null, and QueryAll returns all rows.
 */
using System.Collections.Generic;

public class HangingRewardDao : DaoBase
{
    public Dictionary<int, HangingRewardMeta> _dictData = new Dictionary<int, HangingRewardMeta>();

    public HangingRewardDao()
    {

        var db = DaoManager.Instance.GetDB(DBName.HangingRewardDB);

        if (db != null)
        {
            for (int i = 0, max = db.Count; i < max; i++)
            {
                HangingRewardMeta meta = new HangingRewardMeta();
                meta.Init(db[i]);
                // A second row with the same GroupId makes Add throw.
                _dictData.Add(meta.GroupId, meta);
            }
        }

    }

    public override IMeta Query(int key)
    {
        HangingRewardMeta val = null;
        _dictData.TryGetValue(key, out val);

        return val;
    }

    public override List<IMeta> QueryAll()
    {
        var list = new List<IMeta>();
        foreach (var val in _dictData.Values)
        {
            list.Add(val);
        }

        return list;
    }

}
