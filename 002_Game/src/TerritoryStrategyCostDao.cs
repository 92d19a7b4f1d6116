/*
 * Loads strategy cost rows keyed by strategy id and territory id combined. Callers pass
 * ConvertId's result to Query to fetch the cost of one strategy on one territory.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class TerritoryStrategyCostDao : DaoBase
{
    public Dictionary<int, TerritoryStrategyCostMeta> _dictData = new Dictionary<int, TerritoryStrategyCostMeta>();
    public TerritoryStrategyCostDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.TerritoryStrategyCostDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                TerritoryStrategyCostMeta meta = new TerritoryStrategyCostMeta();
                meta.Init(jsonData[i]);
                _dictData.Add(ConvertId(meta.StrategyId, meta.TerritoryId), meta);
            }
        }
    }

    /// <summary>
    /// Example: strategy 4, territory 12 gives 400012. The key is unique only while territory ids
    /// are below 100000.
    /// </summary>
    public static int ConvertId(int id, int terriId)
    {
        return id * 100000 + terriId;
    }

    public override IMeta Query(int key)
    {
        _dictData.TryGetValue(key, out TerritoryStrategyCostMeta result);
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
