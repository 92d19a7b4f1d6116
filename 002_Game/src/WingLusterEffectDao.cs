/*
 * Stores luster effect rows under one key built from the luster id and the wing id. The public
 * static ConvertId lets callers build the same key to pass to Query, which returns null when the
 * key is missing.
 */
#region
using System.Collections.Generic;
using LitJson;
#endregion

//翅膀升光效果数据Meta
public class WingLusterEffectDao : DaoBase
{
    public Dictionary<long, WingLusterEffectMeta> _dictData = new();
    public WingLusterEffectDao()
    {
        var jsonData = DaoManager.Instance.GetDB(DBName.WingLusterEffectDB);
        if (jsonData != null)
            for (var i = 0; i < jsonData.Count; ++i)
            {
                var meta = new WingLusterEffectMeta();
                meta.Init(jsonData[i]);
                _dictData.Add(ConvertId(meta.WingLusterId, meta.WingId), meta);
            }
    }
    
    /// <summary>
    /// Example: luster 3 and wing 105 give 30105. A wing id of 10000 or more would overlap the next
    /// luster id.
    /// </summary>
    public static long ConvertId(int lusterId, int wingId)
    {
        return lusterId * 10000 + wingId;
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
