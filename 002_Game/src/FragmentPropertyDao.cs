/*
 * Loads fragment property rows from FragmentPropertyDB, keyed by type and required points packed
 * into one int, and answers lookups by that key.
 */
using System.Collections.Generic;
using LitJson;
using System;

/// <summary>
/// FragmentProperty数据
/// </summary>
public class FragmentPropertyDao : DaoBase
{
    public Dictionary<int, FragmentPropertyMeta> _dictData = new Dictionary<int, FragmentPropertyMeta>();

    public FragmentPropertyDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.FragmentPropertyDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                FragmentPropertyMeta meta = new FragmentPropertyMeta();
                meta.Init(jsonData[i]);
                // Dictionary.Add throws if two rows share the same type and NeedPoint.
                _dictData.Add(ConvertId(meta.Type, meta.NeedPoint), meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        FragmentPropertyMeta meta;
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

    public static int ConvertId(int type, int needPoint)
    {
        // There is no range check here. Type 3 with needPoint 250 gives 30250, and keys stay
        // distinct and reversible only while needPoint is between 0 and 9999.
        return needPoint + type * 10000;
    }

    private string ParseId(int key)
    {
        // Reverses ConvertId by splitting at the ten-thousands place.
        int type = key / 10000;
        key = key - type * 10000;
        int needPoint = key;
        return string.Format("{{type:{0},needPoint:{1}}}", type, needPoint);
    }
}
