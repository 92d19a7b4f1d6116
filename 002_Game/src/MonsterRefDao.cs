/*
 * Loads monster placement rows from the MonsterRefDB table, indexes them by Idx, and groups those
 * that name a map into per-map lists. While loading, each grouped row's monster is looked up in
 * MonsterDB to record its type. That temporary type table drives the per-map sort once all rows
 * are read. Later lookups only read the prebuilt dictionaries, except the monster-id search, which
 * scans every row.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class MonsterRefDao : DaoBase
{
    /// <summary>
    /// Keyed by Idx; a repeated Idx makes Add throw and stops construction.
    /// </summary>
    public Dictionary<int, MonsterRefMeta> _dictData = new Dictionary<int, MonsterRefMeta>();
    /// <summary>
    /// Map id to its rows, sorted by monster type descending then Idx ascending; rows with a null
    /// or empty MapId appear only in _dictData.
    /// </summary>
    public Dictionary<string, List<MonsterRefMeta>> _dictMapMonster = new Dictionary<string, List<MonsterRefMeta>>();

    public MonsterRefDao()
    {
        var jsonData = DaoManager.Instance.GetDB(DBName.MonsterRefDB);
        // Holds the monster type of each grouped row, so the sort comparer does not query
        // MonsterDB on every comparison.
        var monsterTypeByIdx = new Dictionary<int, int>();
        if (null != jsonData)
        {
            for (int i = 0, n = jsonData.Count; i < n; ++i)
            {
                var meta = new MonsterRefMeta();
                meta.Init(jsonData[i]);
                _dictData.Add(meta.Idx, meta);
                if(!string.IsNullOrEmpty(meta.MapId))
                {
                    List<MonsterRefMeta> mapList;
                    if(!_dictMapMonster.TryGetValue(meta.MapId, out mapList))
                    {
                        mapList = new List<MonsterRefMeta>();
                        _dictMapMonster.Add(meta.MapId, mapList);
                    }
                    mapList.Add(meta);
                    // MonsterIdx is parsed as an integer, so a non-numeric value throws here.
                    var monsterMeta = DaoManager.Instance.Query(DBName.MonsterDB, int.Parse(meta.MonsterIdx), false) as MonsterMeta;
                    if (!monsterTypeByIdx.ContainsKey(meta.Idx))
                    {
                        if (null == monsterMeta)
                        {
                            // A row whose monster is not found in MonsterDB gets type 0, so it
                            // sorts after every row with a higher type.
                            monsterTypeByIdx.Add(meta.Idx, 0);
                        }
                        else
                        {
                            monsterTypeByIdx.Add(meta.Idx, (int)monsterMeta.MonsterType);
                        }
                        
                    }
                }
            }

            foreach (var mapList in _dictMapMonster.Values)
            {
                int monsterTypeA = int.MinValue;
                int monsterTypeB = int.MinValue;
                mapList.Sort((a, b) =>
                {
                    monsterTypeA = monsterTypeByIdx[a.Idx];
                    monsterTypeB = monsterTypeByIdx[b.Idx];
                    if(monsterTypeA != monsterTypeB)
                    {
                        // BOSS 类型 > 5(残影) > 4(恶魔) > 1(普通> 0
                        return -monsterTypeA.CompareTo(monsterTypeB);
                    }
                    // Equal types fall back to Idx, e.g. two type-4 rows with Idx 7 and 3 end up
                    // in the order 3, 7.
                    return a.Idx.CompareTo(b.Idx);
                });
            }
        }
    }

    public override IMeta Query(int key)
    {
        MonsterRefMeta meta = null;
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();

        foreach (var e in _dictData.Values)
        {
            metas.Add(e);
        }

        return metas;
    }

    /// <summary>
    /// Returns the cached list itself, so changes made by a caller affect later calls; an unknown
    /// map yields a fresh empty list.
    /// </summary>
    public List<MonsterRefMeta> GetMapMetas(string mapCode)
    {
        List<MonsterRefMeta> list;

        if(_dictMapMonster.TryGetValue(mapCode, out list))
        {
            return list;
        }
        return new List<MonsterRefMeta>();
    }

    /// <summary>
    /// Compares MonsterIdx as a string and returns the first match in dictionary enumeration order,
    /// or null when none matches.
    /// </summary>
    public MonsterRefMeta QueryByMonsterId(string monsterId)
    {
        foreach(var meta in _dictData.Values)
        {
            if(meta.MonsterIdx == monsterId)
            {
                return meta;
            }
        }
        return null;
    }
}
