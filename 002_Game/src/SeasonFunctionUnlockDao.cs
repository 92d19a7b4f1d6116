/*
 * Loads the season function unlock table into a dictionary keyed by one long value packed from
 * SeasonId and FunctionId. Callers build the key with ConvertId and pass it to Query. ParseId
 * turns a key back into readable text.
 */
using System.Collections.Generic;

public class SeasonFunctionUnlockDao : DaoBase
{
    public Dictionary<long, SeasonFunctionUnlockMeta> _dictData = new Dictionary<long, SeasonFunctionUnlockMeta>();

    public SeasonFunctionUnlockDao()
    {
        var jsonData = Singleton<DaoManager>.Instance.GetDB(DBName.SeasonFunctionUnlockDB);
        if (jsonData != null)
        {
            for (int i = 0, iMax = jsonData.Count; i < iMax; i++)
            {
                var meta = new SeasonFunctionUnlockMeta();
                meta.Init(jsonData[i]);
                // Add throws if two rows share both SeasonId and FunctionId.
                _dictData.Add(ConvertId(meta.SeasonId,meta.FunctionId), meta);
            }
        }
    }

    /// <summary>
    /// Packs the ids as seasonId times one billion plus funcId, using long arithmetic. For example,
    /// season 3 and function 42 give 3000000042. The packing can be undone only while funcId stays
    /// between 0 and 999999999.
    /// </summary>
    static public long ConvertId(int seasonId, int funcId)
    {
        return seasonId * 1000000000L + funcId;
    }
    /// <summary>
    /// Reverses ConvertId. 3000000042 divided by one billion gives 3, the remainder is 42, and the
    /// result is "{seasonId:3,funcId:42}".
    /// </summary>
    private string ParseId(long id)
    {
        int seasonId = (int)(id / 1000000000L);
        id = id - seasonId * 1000000000L;
        int funcId = (int)id;
        return string.Format("{{seasonId:{0},funcId:{1}}}", seasonId, funcId);
    }
    public override IMeta Query(long key) //@
    {
        long iKey = key;

        SeasonFunctionUnlockMeta meta = null;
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
