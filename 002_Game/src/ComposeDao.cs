/*
 * Loads Compose recipes into a dictionary keyed by ComposeID as a long. Besides Query and
 * QueryAll, GetComposeByMenuId scans every recipe for one menu, keeps those unlocked at the given
 * level, and orders them by Order.
 */
using System;
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;
using UnityEngine;


/// <summary>
/// 存放csv表Compose.csv读取的数据
/// </summary>
public class ComposeDao : DaoBase
{
    public Dictionary<long, ComposeMeta> _dictData = new Dictionary<long, ComposeMeta>();
    public ComposeDao()
    {
        JsonData arrayData = DaoManager.Instance.GetDB(DBName.ComposeDB);
        if (arrayData != null)
        {
            for (int i = 0, cnt = arrayData.Count; i < cnt; i++)
            {
                ComposeMeta meta = new ComposeMeta();
                meta.Init(arrayData[i]);
                // Add throws on a repeated ComposeID.
                _dictData.Add(meta.ComposeID, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        long id = key;
        _dictData.TryGetValue(id, out var meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> list = new List<IMeta>();
        foreach (var meta in _dictData.Values)
        {
            list.Add(meta);
        }

        return list;
    }

    /// <summary>
    /// Linear scan over all recipes on each call. A recipe is kept when its Level is at or below
    /// the given level, so level 10 returns rows with Level 1 through 10 of that menu. List.Sort is
    /// not stable, so rows with equal Order may come back in any order.
    /// </summary>
    public List<ComposeMeta> GetComposeByMenuId(int menuId, int level)
    {
        List<ComposeMeta> list = new List<ComposeMeta>();
        foreach (var kvp in _dictData)
        {
            ComposeMeta meta = kvp.Value;
            if (meta.ComposeMenuID == menuId && meta.Level <= level)
            {
                list.Add(meta);
            }
        }
        // Sorting after filtering keeps the cost to the matched rows only.
        list.Sort((a, b) => a.Order.CompareTo(b.Order));
        return list;
    }
}
