/*
 * Loads Character rows into a dictionary keyed by each row's Id. ConvertId and ParseId handle a
 * job-and-level key layout but are not used while loading. Query finds a row by a ConvertId key
 * only if the row's Id follows that same layout.
 */
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;
using UnityEngine;


/// <summary>
/// 存放csv表Character.csv读取的数据
/// </summary>
public class CharacterDao : DaoBase
{
    public Dictionary<int, CharacterMeta> _dictData = new Dictionary<int, CharacterMeta>();
    public CharacterDao()
    {
        JsonData arrayData = DaoManager.Instance.GetDB(DBName.CharacterDB);
        if (arrayData != null)
        {
            for (int i = 0, cnt = arrayData.Count; i < cnt; i++)
            {
                CharacterMeta meta = new CharacterMeta();
                meta.Init(arrayData[i]);
                // Add throws on a repeated Id.
                _dictData.Add(meta.Id, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        _dictData.TryGetValue(key, out var meta);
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
    /// Job 2 at level 35 gives 20035. Level must stay 0–9999 to keep the fields apart.
    /// </summary>
    public static int ConvertId(int job, int lv)
    {
        return job * 10000 + lv;
    }

    /// <summary>
    /// 20035 gives job 2, then 35 left as level.
    /// </summary>
    public string ParseId(int id)
    {
        int job = id / 10000;
        id -= job * 10000;

        int level = id;
        return $"{{job:{job},lv:{level}}}";
    }
}
