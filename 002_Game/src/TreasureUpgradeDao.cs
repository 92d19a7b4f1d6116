/*
 * Loads treasure upgrade rows keyed by activity id and level combined. Query rebuilds that key
 * from a GameData carrying "actId" and "level" and returns the row, or null.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class TreasureUpgradeDao : DaoBase
{
    public Dictionary<int, TreasureUpgradeMeta> _dictData = new Dictionary<int, TreasureUpgradeMeta>();
    public TreasureUpgradeDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.TreasureUpgradeDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                TreasureUpgradeMeta meta = new TreasureUpgradeMeta();
                meta.Init(jsonData[i]);
                _dictData.Add(ConvertId(meta.ActivityID, meta.Level), meta);
            }
        }
    }

    private int ConvertId(int actId, int level)
    {
        // Example: activity 5, level 3 gives 50003. Levels must stay below 10000 for keys to stay
        // unique.
        return actId * 10000 + level;
    }

    public override IMeta Query(GameData key)
    {
        GameData data = key;
        int id = ConvertId((int)data["actId"], (int)data["level"]);
        _dictData.TryGetValue(id, out TreasureUpgradeMeta result);
        return result;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> list = new List<IMeta>();
        foreach (var item in _dictData.Values)
        {
            list.Add(item);
        }
        return list;
    }
}
