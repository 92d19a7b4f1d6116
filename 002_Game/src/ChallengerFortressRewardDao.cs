/*
 * Loads fortress reward rows into two views: _dictData keyed by ID, and _dictGroupDic grouping
 * rows by RankRewardID. Each group list is sorted by ID once every row is in. Query and QueryAll
 * use only _dictData; _dictGroupDic is read directly by callers.
 */
using System;
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;
using UnityEngine;


/// <summary>
/// 存放csv表ChallengerFortressReward.csv读取的数据
/// </summary>
public class ChallengerFortressRewardDao : DaoBase
{
    /// <summary>
    /// Holds each row under its unique ID; the same meta objects also appear in the group lists.
    /// </summary>
    public Dictionary<int, ChallengerFortressRewardMeta> _dictData = new Dictionary<int, ChallengerFortressRewardMeta>();

    // 获取排名奖励领取时候 获取对应类型的数据集合
    public Dictionary<int, List<ChallengerFortressRewardMeta>> _dictGroupDic = new Dictionary<int, List<ChallengerFortressRewardMeta>>();
    public ChallengerFortressRewardDao()
    {
        JsonData arrayData = DaoManager.Instance.GetDB(DBName.ChallengerFortressRewardDB);
        if (arrayData != null)
        {
            for (int i = 0, cnt = arrayData.Count; i < cnt; i++)
            {
                ChallengerFortressRewardMeta meta = new ChallengerFortressRewardMeta();
                meta.Init(arrayData[i]);
                // Added before grouping, so a duplicate ID throws here and the row never reaches a
                // group.
                _dictData.Add(meta.ID, meta);

                // Creates a group list the first time a RankRewardID is seen, then appends to it.
                if (!_dictGroupDic.ContainsKey(meta.RankRewardID))
                {
                    _dictGroupDic.Add(meta.RankRewardID, new List<ChallengerFortressRewardMeta>());
                }
                _dictGroupDic[meta.RankRewardID].Add(meta);
            }
            
            // 排序
            foreach (var item in _dictGroupDic)
            {
                // Sorting after the loop makes each group's order depend only on ID, not on row
                // order in the data. For example, IDs 7, 2, 5 in one group end up as 2, 5, 7.
                item.Value.Sort((a, b) => a.ID.CompareTo(b.ID));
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
}
