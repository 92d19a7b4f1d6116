/*
 * Loads coupon rows from PDDCouponDB into a dictionary keyed by ID, with an int lookup and a full
 * listing.
 */
using LitJson;
using System.Collections.Generic;

public class PDDCouponDao : DaoBase
{
    public Dictionary<int, PDDCouponMeta> _dictData = new Dictionary<int, PDDCouponMeta>();

    public PDDCouponDao()
    {
        var jsonData = DaoManager.Instance.GetDB(DBName.PDDCouponDB);
        if (null != jsonData)
        {
            for (int i = 0, n = jsonData.Count; i < n; ++i)
            {
                var meta = new PDDCouponMeta();
                meta.Init(jsonData[i]);
                // A repeated ID makes Add throw and stops construction.
                _dictData.Add(meta.ID, meta);
            }
        }
    }

    /// <summary>
    /// Returns null for an ID that was not loaded.
    /// </summary>
    public override IMeta Query(int key)
    {
        PDDCouponMeta _out = null;
        _dictData.TryGetValue(key, out _out);
        return _out;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();

        foreach (var e in _dictData.Values)
        {
            metas.Add(e);
        }

        return metas;
    }
}
