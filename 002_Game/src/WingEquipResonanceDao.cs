/*
 * Indexes the resonance table by ResonanceLevel once, at construction. Query returns the row for
 * an exact level or null, so a level between configured rows finds nothing. QueryAll lists every
 * row in a new list.
 */
#region
using System.Collections.Generic;
using LitJson;
#endregion

//翅膀物品共鸣数据Meta
public class WingEquipResonanceDao : DaoBase
{
    public Dictionary<int, WingEquipResonanceMeta> _dictData = new();
    public WingEquipResonanceDao()
    {
        var jsonData = DaoManager.Instance.GetDB(DBName.WingEquipResonanceDB);
        if (jsonData != null)
            for (var i = 0; i < jsonData.Count; ++i)
            {
                var meta = new WingEquipResonanceMeta();
                meta.Init(jsonData[i]);
                // Two rows that share a resonance level make Add throw.
                _dictData.Add(meta.ResonanceLevel, meta);
            }
    }

    public override IMeta Query(int key)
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
