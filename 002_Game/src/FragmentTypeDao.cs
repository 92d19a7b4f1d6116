/*
 * Loads fragment type rows from FragmentTypeDB and indexes them directly by their Type value;
 * Query looks one up, and QueryAll copies every row into a new list.
 */
using System.Collections.Generic;
using LitJson;
using System;

/// <summary>
/// FragmentType数据
/// </summary>
public class FragmentTypeDao : DaoBase
{
    public Dictionary<int, FragmentTypeMeta> _dictData = new Dictionary<int, FragmentTypeMeta>();

    public FragmentTypeDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.FragmentTypeDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                FragmentTypeMeta meta = new FragmentTypeMeta();
                meta.Init(jsonData[i]);
                // Each Type must be unique, or Add throws and construction stops.
                _dictData.Add(meta.Type, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        FragmentTypeMeta meta;
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> result = new List<IMeta>();
        foreach (IMeta v in _dictData.Values)
        {
            result.Add(v);
        }
        return result;
    }
}
