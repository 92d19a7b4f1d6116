/*
 * Loads the Trevi total award table with the same activity-and-id key scheme as the Trevi award
 * table. ConvertId builds the key that Query reads, and ParseId formats a key back into its two
 * parts.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class TreviTotalAwardDao : DaoBase
{
    public Dictionary<int, TreviTotalAwardMeta> _dictData = new Dictionary<int, TreviTotalAwardMeta>();
    public TreviTotalAwardDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.TreviTotalAwardDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                TreviTotalAwardMeta meta = new TreviTotalAwardMeta();
                meta.Init(jsonData[i]);
                _dictData.Add(ConvertId(meta.activityID, meta.ID), meta);
            }
        }
       
    }

    public override IMeta Query(int key)
    {
        _dictData.TryGetValue(key, out TreviTotalAwardMeta result);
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

    public static int ConvertId(int _activityID, int _ID)
    {
        // Example: activity 3, id 45 gives 345. Keys collide once an id reaches 100, because
        // 3*100+100 equals 4*100+0.
        return _ID + _activityID * 100;
    }

    private string ParseId(int _key)
    {
        // Reverses ConvertId. Example: 345 gives activityID 3 and ID 45, rendered as
        // "{activityID:3,ID:45}".
        int activityID = _key / 100;
        _key = _key - activityID * 100;
        int ID = _key;
        return string.Format("{{activityID:{0},ID:{1}}}", activityID, ID);
    }
}
