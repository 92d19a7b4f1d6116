/*
 * Loads territory rows keyed by season and territory combined. Callers build the key for
 * Query(long) with the public ConvertKey. QueryAllBySeason filters all rows by season.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class TerritoryDao : DaoBase
{
    public Dictionary<long, TerritoryMeta> _dictData = new Dictionary<long, TerritoryMeta>();
    public TerritoryDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.TerritoryDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                TerritoryMeta meta = new TerritoryMeta();
                meta.Init(jsonData[i]);
                _dictData.Add(ConvertKey(meta.SeasonId, meta.TerritoryId), meta);
            }
        }
    }

    /// <summary>
    /// Example: season 3, territory 15 gives 30015. The key stays unique only while territory ids
    /// are below 10000. The multiplication is done in int before widening to long.
    /// </summary>
    public static long ConvertKey(int seasonId, int territoryId)
    {
        return seasonId * 10000 + territoryId;
    }

    public override IMeta Query(long key)
    {
        _dictData.TryGetValue(key, out TerritoryMeta result);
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

    /// <summary>
    /// Scans every row linearly and returns a new list, which is empty when no row has that season.
    /// </summary>
    public List<TerritoryMeta> QueryAllBySeason(int season)
    {
        List<TerritoryMeta> list = new List<TerritoryMeta>();
        foreach (var item in _dictData.Values)
        {
            if (item.SeasonId == season)
            {
                list.Add(item);
            }
        }
        return list;
    }
}
