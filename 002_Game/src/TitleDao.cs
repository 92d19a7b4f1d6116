/*
 * Loads the title table keyed by each row's Idx. Query returns that title or null. QueryAll copies
 * every row into a new IMeta list.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class TitleDao : DaoBase
{
    public Dictionary<long, TitleMeta> _dictData = new Dictionary<long, TitleMeta>();
    public TitleDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.TitleDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                TitleMeta meta = new TitleMeta();
                meta.Init(jsonData[i]);
                // Add throws if two titles share an Idx.
                _dictData.Add(meta.Idx, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        _dictData.TryGetValue(key, out TitleMeta result);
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
