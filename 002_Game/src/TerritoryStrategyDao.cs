/*
 * Loads territory strategy rows keyed by StrategyId. Query returns null for an unknown id.
 * QueryAll copies the rows into a new IMeta list.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class TerritoryStrategyDao : DaoBase
{
    public Dictionary<int, TerritoryStrategyMeta> _dictData = new Dictionary<int, TerritoryStrategyMeta>();
    public TerritoryStrategyDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.TerritoryStrategyDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                TerritoryStrategyMeta meta = new TerritoryStrategyMeta();
                meta.Init(jsonData[i]);
                // Add throws if a StrategyId repeats.
                _dictData.Add(meta.StrategyId, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        _dictData.TryGetValue(key, out TerritoryStrategyMeta result);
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
