/*
 * Turns each GrowthFundDB row into an initialised GrowthFundMeta when constructed and keeps them
 * in a dictionary keyed by Idx, which Query and QueryAll read from.
 */
using System.Collections.Generic;

public class GrowthFundDao : DaoBase
{
    public Dictionary<long, GrowthFundMeta> _dictData = new Dictionary<long, GrowthFundMeta>();

    public GrowthFundDao()
    {

        var db = DaoManager.Instance.GetDB(DBName.GrowthFundDB);

        if (db != null)
        {
            for (int i = 0, max = db.Count; i < max; i++)
            {
                GrowthFundMeta meta = new GrowthFundMeta();
                meta.Init(db[i]);
                // Dictionary.Add throws on a repeated Idx, so the table must hold each Idx only
                // once.
                _dictData.Add(meta.Idx, meta);
            }
        }

    }

    public override IMeta Query(int key)
    {
        // Widened to long to match the dictionary's key type; a missing key leaves val null.
        long key2 = key;

        GrowthFundMeta val = null;
        _dictData.TryGetValue(key2, out val);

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
