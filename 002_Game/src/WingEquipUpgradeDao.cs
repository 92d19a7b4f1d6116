/*
 * Loads upgrade rows keyed by ItemIdx when constructed. Query resolves an item index to its row or
 * null. QueryAll returns a new list, which the caller can change without touching the stored
 * dictionary.
 */
#region
using System.Collections.Generic;
using LitJson;
#endregion

//翅膀物品升级数据Meta
public class WingEquipUpgradeDao : DaoBase
{
    public Dictionary<int, WingEquipUpgradeMeta> _dictData = new();
    public WingEquipUpgradeDao()
    {
        var jsonData = DaoManager.Instance.GetDB(DBName.WingEquipUpgradeDB);
        if (jsonData != null)
            for (var i = 0; i < jsonData.Count; ++i)
            {
                var meta = new WingEquipUpgradeMeta();
                meta.Init(jsonData[i]);
                // Each item index must appear only once, or Add throws.
                _dictData.Add(meta.ItemIdx, meta);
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
