/*
 * Loads point-suggestion rows into two views. _dictData is keyed by job, plan and level packed
 * into a long. _dictMap is nested by job, then by level, to a list of plans. Query reads
 * _dictData, and GetSuggestMetas reads _dictMap, clamping the requested level into the range of
 * levels stored for that job.
 */
using System;
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;
using UnityEngine;


/// <summary>
/// 存放csv表CharacterPointsSuggest.csv读取的数据
/// </summary>
public class CharacterPointsSuggestDao : DaoBase
{
    public Dictionary<long, CharacterPointsSuggestMeta> _dictData = new Dictionary<long, CharacterPointsSuggestMeta>();
    /// <summary>
    /// Outer key is Job, inner key is Lv; each list holds every plan row for that job and level in
    /// load order.
    /// </summary>
    public Dictionary<int, Dictionary<int, List<CharacterPointsSuggestMeta>>> _dictMap = new Dictionary<int, Dictionary<int, List<CharacterPointsSuggestMeta>>>();

    public CharacterPointsSuggestDao()
    {
        JsonData arrayData = DaoManager.Instance.GetDB(DBName.CharacterPointsSuggestDB);
        if (arrayData != null)
        {
            for (int i = 0, cnt = arrayData.Count; i < cnt; i++)
            {
                CharacterPointsSuggestMeta meta = new CharacterPointsSuggestMeta();
                meta.Init(arrayData[i]);
                // A repeated job, plan and level combination makes Add throw before the row
                // reaches _dictMap.
                _dictData.Add(ConvertId(meta.Job, meta.SuggestPlan, meta.Lv), meta);

                if (!_dictMap.ContainsKey(meta.Job))
                {
                    _dictMap.Add(meta.Job, new Dictionary<int, List<CharacterPointsSuggestMeta>>());
                }
                var map = _dictMap[meta.Job];
                if (!map.ContainsKey(meta.Lv))
                {
                    map.Add(meta.Lv, new List<CharacterPointsSuggestMeta>());
                }
                map[meta.Lv].Add(meta);
            }
        }
    }
    
    /// <summary>
    /// Computed in int and then widened to long. Job 3, plan 2, level 40 gives 300000 + 20000 + 40
    /// = 320040. suggestPlan must stay 0–9 and lv 0–9999 for fields not to overlap.
    /// </summary>
    private long ConvertId(int job, int suggestPlan, int lv)
    {
        return job * 100000 + 10000 * suggestPlan + lv;
    }

    public override IMeta Query(int key)
    {
        // Widens the int key so it matches the long dictionary keys.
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
    /// Clamps lv to between 1 and the number of levels stored for the job. With 100 levels, lv 0
    /// reads level 1 and lv 250 reads level 100. The indexer throws if the clamped level is not a
    /// stored key, so levels are expected to run 1..N without gaps. The stored list is returned,
    /// not a copy. An unknown job gets a new empty list.
    /// </summary>
    public List<CharacterPointsSuggestMeta> GetSuggestMetas(int job, int lv)
    {
        if (_dictMap.ContainsKey(job))
        {
            return _dictMap[job][Math.Clamp(lv, 1, _dictMap[job].Count)];
        }
        return new List<CharacterPointsSuggestMeta>();
    }
}
