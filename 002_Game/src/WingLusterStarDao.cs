/*
 * Stores luster star rows under one key that combines the luster index and the star. Callers
 * rebuild that key with ConvertId before calling Query, and a missing pair returns null.
 */
#region
using System.Collections.Generic;
using LitJson;
#endregion

//翅膀升光星级数据Meta
public class WingLusterStarDao : DaoBase
{
    public Dictionary<long, WingLusterStarMeta> _dictData = new();
    public WingLusterStarDao()
    {
        var jsonData = DaoManager.Instance.GetDB(DBName.WingLusterStarDB);
        if (jsonData != null)
            for (var i = 0; i < jsonData.Count; ++i)
            {
                var meta = new WingLusterStarMeta();
                meta.Init(jsonData[i]);
                _dictData.Add(ConvertId(meta.WingLusterIdx, meta.Star), meta);
            }
    }
    
    /// <summary>
    /// Example: luster index 2 and star 15 give 20015. Stars must stay below 10000 to keep keys
    /// distinct.
    /// </summary>
    public static long ConvertId(int wingLusterIdx, int star)
    {
        return wingLusterIdx * 10000 + star;
    }

    public override IMeta Query(long key)
    {
        _dictData.TryGetValue(key, out var data);
        return data;
    }

    public override List<IMeta> QueryAll()
    {
        var metas = new List<IMeta>();
        foreach (var item in _dictData.Values) metas.Add(item);
        return metas;
    }
}
