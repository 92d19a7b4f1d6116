/*
 * Loads zero gift rows into a dictionary keyed by their long ID. Query widens its int key to long
 * before the lookup, so only ids within int range can be reached through it. QueryAll lists every
 * row in a new list.
 */
#region
using System.Collections.Generic;
using LitJson;
#endregion

public class ZeroGiftDao : DaoBase
{
    public Dictionary<long, ZeroGiftMeta> _dictData = new();
    public ZeroGiftDao()
    {
        var jsonData = DaoManager.Instance.GetDB(DBName.ZeroGiftDB);
        if (jsonData != null)
            for (var i = 0; i < jsonData.Count; ++i)
            {
                var meta = new ZeroGiftMeta();
                meta.Init(jsonData[i]);
                _dictData.Add(meta.ID, meta);
            }
    }

    public override IMeta Query(int key)
    {
        long id = key;
        _dictData.TryGetValue(id, out var data);
        return data;
    }

    public override List<IMeta> QueryAll()
    {
        var metas = new List<IMeta>();
        foreach (var item in _dictData.Values) metas.Add(item);
        return metas;
    }
}
