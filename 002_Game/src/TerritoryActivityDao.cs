/*
 * Loads the territory activity table with one row per SeasonId. Query returns the season's row, or
 * null when the season is absent. QueryAll copies every row into a new IMeta list.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
public class TerritoryActivityDao : DaoBase
{
    public TerritoryActivityMeta _meta;
    public Dictionary<long, TerritoryActivityMeta> _dictData = new Dictionary<long, TerritoryActivityMeta>();
    public TerritoryActivityDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.TerritoryActivityDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                TerritoryActivityMeta meta = new TerritoryActivityMeta();
                meta.Init(jsonData[i]);

                // A season may appear only once, because Add throws on a duplicate.
                _dictData.Add(meta.SeasonId, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        _dictData.TryGetValue(key, out TerritoryActivityMeta result);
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
