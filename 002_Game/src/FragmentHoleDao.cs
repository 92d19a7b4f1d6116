/*
 * Loads fragment hole rows from FragmentHoleDB and indexes each one by an int key that packs type
 * and Hole; Query returns the matching row.
 */
using System.Collections.Generic;
using LitJson;
using System;

/// <summary>
/// FragmentHole数据
/// </summary>
public class FragmentHoleDao : DaoBase
{
    public Dictionary<int, FragmentHoleMeta> _dictData = new Dictionary<int, FragmentHoleMeta>();

    public FragmentHoleDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.FragmentHoleDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                FragmentHoleMeta meta = new FragmentHoleMeta();
                meta.Init(jsonData[i]);
                _dictData.Add(ConvertId(meta.Type, meta.Hole), meta);
            }
        }
    }

    public static int ConvertId(int type, int Hole)
    {
        // Rejecting negatives and Hole values of 1000 or more keeps Hole in the low three digits;
        // for example, type 4 with Hole 7 packs to 4007.
        if (type < 0 || Hole < 0) {
            throw new ArgumentException("参数不能为负数");
        }
        if (Hole >= 1000) {
            throw new ArgumentException("Hole必须小于1000");
        }
        return Hole + type * 1000;
    }

    private string ParseId(int id)
    {
        // Integer division takes the thousands and above as type, and the remainder is Hole.
        int type = id / 1000;
        id = id - type * 1000;
        int Hole = id;
        return string.Format("type:{0},Hole:{1}", type, Hole);
    }

    /// <summary>
    /// A missing key leaves meta at its default, so a lookup miss does not throw.
    /// </summary>
    public override IMeta Query(int key)
    {
        FragmentHoleMeta meta;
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
