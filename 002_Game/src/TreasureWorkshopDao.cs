/*
 * Loads the treasure workshop table keyed by each row's ID. Query returns the matching row or
 * null. QueryAll copies every row into a new IMeta list.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class TreasureWorkshopDao : DaoBase
{
    public Dictionary<long, TreasureWorkshopMeta> _dictData = new Dictionary<long, TreasureWorkshopMeta>();
    public TreasureWorkshopDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.TreasureWorkshopDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                TreasureWorkshopMeta meta = new TreasureWorkshopMeta();
                meta.Init(jsonData[i]);
                // Add throws if an ID repeats in the table.
                _dictData.Add(meta.ID, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
       
        _dictData.TryGetValue(key, out TreasureWorkshopMeta result);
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
