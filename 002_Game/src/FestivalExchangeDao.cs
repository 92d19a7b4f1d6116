/*
 * Loads festival exchange rows keyed by a combined long built from activity id and row id. Query
 * takes that long key, so callers build it with ConvertId.
 */
using System.Collections.Generic;
using LitJson;

public class FestivalExchangeDao : DaoBase
{
    public Dictionary<long, FestivalExchangeMeta> _dictData = new Dictionary<long, FestivalExchangeMeta>();

    public FestivalExchangeDao()
    {
        JsonData jd = DaoManager.Instance.GetDB(DBName.FestivalExchangeDB);
        if (jd != null)
        {
            for (int i = 0, count = jd.Count; i < count; ++i)
            {
                FestivalExchangeMeta meta = new FestivalExchangeMeta();
                meta.Init(jd[i]);
                // Two rows with the same activity and id give the same key, and Add then throws.
                _dictData.Add(ConvertId(meta.ActId, meta.Id), meta);
            }
        }
    }

    public long ConvertId(int actId, int id)
    {
        // Example: actId 12 and id 34 give 1200034. The product is computed in int before
        // widening, so actId must stay at most 21474, and id below 100000, to avoid overflow or
        // overlapping keys.
        return actId * 100000 + id;
    }

    public override IMeta Query(long key)
    {
        FestivalExchangeMeta meta;
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();
        foreach (FestivalExchangeMeta meta in _dictData.Values)
        {
            metas.Add(meta);
        }
        return metas;
    }
}
