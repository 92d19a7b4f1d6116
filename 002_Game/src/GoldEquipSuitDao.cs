/*
 * Loads gold equipment suit rows from GoldEquipSuitDB and indexes them by SuitId. Query returns
 * the row for a suit id, or nothing if none matches, and QueryAll returns a new list of every row.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// GoldEquipSuit数据
/// </summary>
public class GoldEquipSuitDao : DaoBase
{
    public Dictionary<int, GoldEquipSuitMeta> _dictData = new Dictionary<int, GoldEquipSuitMeta>();

    public GoldEquipSuitDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.GoldEquipSuitDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                GoldEquipSuitMeta meta = new GoldEquipSuitMeta();
                meta.Init(jsonData[i]);
                // SuitId must be unique, because Add throws on a repeated key and stops
                // construction.
                _dictData.Add(meta.SuitId, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        GoldEquipSuitMeta meta;
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> result = new List<IMeta>();
        foreach (IMeta meta in _dictData.Values)
        {
            result.Add(meta);
        }
        return result;
    }
}
