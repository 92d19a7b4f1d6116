/*
 * Loads user guide steps two ways: one map keyed by guide id and operation id combined, and one
 * map of step lists per guide. The constructor sorts each guide's list once after loading.
 * GetGuideLines can then return a guide's steps in ascending OprId order without further work.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UserGuideDao : DaoBase
{
    public Dictionary<int, UserGuideMeta> _dictData = new Dictionary<int, UserGuideMeta>();

    /// <summary>
    /// Each list holds the same meta objects as _dictData, grouped by GuideId.
    /// </summary>
    public Dictionary<int, List<UserGuideMeta>> _guideGroup = new Dictionary<int, List<UserGuideMeta>>();


    public UserGuideDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.UserGuideDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                UserGuideMeta meta = new UserGuideMeta();
                meta.Init(jsonData[i]);
                // Add throws on a repeated guide and operation pair.
                _dictData.Add(ConvertId(meta.GuideId, meta.OprId), meta);
                if (!_guideGroup.TryGetValue(meta.GuideId, out List<UserGuideMeta> group))
                {
                    group = new List<UserGuideMeta>();
                    _guideGroup.Add(meta.GuideId, group);
                }
                group.Add(meta);
            }
        }

        foreach (var group in _guideGroup)
        {
            // Rows may arrive in any order, and this sort puts each guide's steps in ascending
            // OprId order.
            group.Value.Sort((UserGuideMeta x, UserGuideMeta y) =>
            {
                return x.OprId.CompareTo(y.OprId);
            });
        }
    }

    public static int ConvertId(int guideId, int oprId)
    {
        // Example: guide 8, operation 4 gives 804. Operation ids must be 0–99 for keys to stay
        // unique.
        return guideId * 100 + oprId;
    }

    private string ParseId(int id)
    {
        // Example: 804 splits into guideId 8 and oprId 4, formatted as "{guideId:8,oprId:4}".
        int guideId = id / 100;
        id = id - guideId * 100;
        int oprId = id;
        return string.Format("{{guideId:{0},oprId:{1}}}", guideId, oprId);
    }

    public override IMeta Query(int key)
    {
        _dictData.TryGetValue(key, out UserGuideMeta result);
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
    /// Returns the cached sorted list itself, so changes the caller makes alter the stored group.
    /// An unknown guide gets a new empty list instead.
    /// </summary>
    public List<UserGuideMeta> GetGuideLines(int guideId)
    {
        if (_guideGroup.TryGetValue(guideId, out List<UserGuideMeta> group))
        {
            return group;
        }

        return new List<UserGuideMeta>();
    }
}
