/*
 * Loads the treasure box level table keyed by Level. Query returns the row for a level, or null
 * when it is absent. QueryAll copies every row into a new IMeta list.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class TreasureBoxLevelDao : DaoBase
{
    public Dictionary<long, TreasureBoxLevelMeta> _dictData = new Dictionary<long, TreasureBoxLevelMeta>();
    public TreasureBoxLevelDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.TreasureBoxLevelDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                TreasureBoxLevelMeta meta = new TreasureBoxLevelMeta();
                meta.Init(jsonData[i]);
                // Add throws if a level appears twice.
                _dictData.Add(meta.Level, meta);
            }
        }
    }
    public override IMeta Query(int key)
    {
        _dictData.TryGetValue(key, out TreasureBoxLevelMeta result);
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
}
