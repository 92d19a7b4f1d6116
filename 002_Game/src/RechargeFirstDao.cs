/*
 * Loads the first-recharge table from DaoManager at construction into a dictionary keyed by Day.
 * Query and QueryAll answer only from that dictionary.
 */
using System.Collections.Generic;

public class RechargeFirstDao : DaoBase
{
    public Dictionary<long, RechargeFirstMeta> _dictData = new Dictionary<long, RechargeFirstMeta>();

    public RechargeFirstDao()
    {
        var jsonData = Singleton<DaoManager>.Instance.GetDB(DBName.RechargeFirstDB);
        if (jsonData != null)
        {
            for (int i = 0, iMax = jsonData.Count; i < iMax; i++)
            {
                var meta = new RechargeFirstMeta();
                meta.Init(jsonData[i]);
                // Add throws on a repeated Day, so each day must appear in one row only.
                _dictData.Add(meta.Day, meta);
            }
        }
    }


    public override IMeta Query(int key) //@
    {
        // The int key is widened to the dictionary's long key type before the lookup.
        long iKey = key;

        RechargeFirstMeta meta = null;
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
