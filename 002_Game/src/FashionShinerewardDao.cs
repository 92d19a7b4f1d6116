/*
 * Loads fashion shine reward rows once at construction into a dictionary keyed by ShineRewardID,
 * serving single lookups and a full listing.
 */
using System.Collections.Generic;
using LitJson;

public class FashionShinerewardDao : DaoBase
{
    public Dictionary<long, FashionShinerewardMeta> _dictData = new Dictionary<long, FashionShinerewardMeta>();

    public FashionShinerewardDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.FashionShinerewardDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; ++i)
            {
                FashionShinerewardMeta meta = new FashionShinerewardMeta();
                meta.Init(jd[i]);
                // Add throws on a repeated ShineRewardID, so each id may appear once in the table.
                _dictData.Add(meta.ShineRewardID, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        FashionShinerewardMeta meta;
        // The int key widens to long; a missing id returns null.
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();
        foreach (FashionShinerewardMeta meta in _dictData.Values)
        {
            metas.Add(meta);
        }
        return metas;
    }
}
