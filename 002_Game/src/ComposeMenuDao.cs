/*
 * Loads ComposeMenu rows into a dictionary keyed by ComposeMenuID. Two job-filtered queries are
 * built on top of it. A menu matches a job when its HSetJob contains that job's number or 0, so 0
 * acts as a match for every job. GetTopMenusByJob gives one menu per MainKind, and
 * GetMenusByJobAndMainKind gives every matching menu of one MainKind. Both results are sorted by
 * ComposeMenuID.
 */
using System;
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;
using UnityEngine;


/// <summary>
/// 存放csv表ComposeMenu.csv读取的数据
/// </summary>
public class ComposeMenuDao : DaoBase
{
    public Dictionary<long, ComposeMenuMeta> _dictData = new Dictionary<long, ComposeMenuMeta>();
    public ComposeMenuDao()
    {
        JsonData arrayData = DaoManager.Instance.GetDB(DBName.ComposeMenuDB);
        if (arrayData != null)
        {
            for (int i = 0, cnt = arrayData.Count; i < cnt; i++)
            {
                ComposeMenuMeta meta = new ComposeMenuMeta();
                meta.Init(arrayData[i]);
                // Add throws on a repeated ComposeMenuID.
                _dictData.Add(meta.ComposeMenuID, meta);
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
    /// Returns the first matching menu met for each MainKind while enumerating _dictData. Which
    /// menu represents a kind therefore depends on enumeration order, not on ID, and the final sort
    /// only orders these representatives.
    /// </summary>
    public List<ComposeMenuMeta> GetTopMenusByJob(EnumJob jobId)
    {
        // Tracks MainKind values already taken so later menus of the same kind are skipped.
        HashSet<int> existingKinds = new HashSet<int>();
        List<ComposeMenuMeta> topMenus = new List<ComposeMenuMeta>();

        foreach (var kvp in _dictData)
        {
            ComposeMenuMeta meta = kvp.Value;
            // Skips null entries, which both query methods guard against.
            if (meta != null)
            {
                // 检查HSetJob是否包含指定的jobId或0，且MainKind尚未被添加到已存在集合中
                if (meta.HSetJob.Contains((int)jobId) || meta.HSetJob.Contains(0))
                {
                    if (!existingKinds.Contains(meta.MainKind))
                    {
                        existingKinds.Add(meta.MainKind);
                        topMenus.Add(meta);
                    }
                }
            }
        }

        // 按照ComposeMenuID从小到大排序
        topMenus.Sort((a, b) => a.ComposeMenuID.CompareTo(b.ComposeMenuID));

        // The list is new on each call and holds at most one menu per MainKind.
        return topMenus;
    }
    
    /// <summary>
    /// Unlike GetTopMenusByJob, this keeps every menu of the requested MainKind whose HSetJob
    /// matches the job or contains 0. For example, two menus of kind 2, one for this job and one
    /// with job 0, are both returned, sorted by ComposeMenuID.
    /// </summary>
    public List<ComposeMenuMeta> GetMenusByJobAndMainKind(EnumJob jobId, int mainKind)
    {
        List<ComposeMenuMeta> returnMeta = new List<ComposeMenuMeta>();
        foreach (var kvp in _dictData)
        {
            ComposeMenuMeta meta = kvp.Value;
            if (meta != null && meta.MainKind == mainKind)
            {
                if (meta.HSetJob.Contains((int)jobId) || meta.HSetJob.Contains(0))
                {
                    returnMeta.Add(meta);
                }
            }
        }

        // 按照ComposeMenuID从小到大排序
        returnMeta.Sort((a, b) => a.ComposeMenuID.CompareTo(b.ComposeMenuID));

        // Returns an empty list when no menu of that kind matches the job.
        return returnMeta;
    }
}
