/*
 * Loads Trevi award rows keyed by activity id and row id combined. Callers build the Query key
 * with the public ConvertId. ParseId turns a key back into readable text.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
public class TreviAwardDao : DaoBase
{
    public Dictionary<int, TreviAwardMeta> _dictData = new Dictionary<int, TreviAwardMeta>();
    public TreviAwardDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.TreviAwardDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                TreviAwardMeta meta = new TreviAwardMeta();
                meta.Init(jsonData[i]);
                _dictData.Add(ConvertId(meta.activityID, meta.ID), meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        _dictData.TryGetValue(key, out TreviAwardMeta result);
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
        // Example: activity 12, id 7 gives 1207. Ids must be 0–99 for keys to stay unique and for
        // ParseId to recover them.
        return _ID + _activityID * 100;
    }

    private string ParseId(int _key)
    {
        // Integer division removes the id part. Example: 1207 gives activityID 12, and 1207−1200
        // gives ID 7, formatted as "{activityID:12,ID:7}".
        int activityID = _key / 100;
        _key = _key - activityID * 100;
        int ID = _key;
        return string.Format("{{activityID:{0},ID:{1}}}", activityID, ID);
    }
}
