/*
 * Loads fragment composite rows from FragmentCompositeDB into a dictionary keyed by an int built
 * from type and level, and serves lookups by that key. Callers must build keys with the same
 * ConvertId.
 */
using System.Collections.Generic;
using LitJson;
using System;

/// <summary>
/// FragmentComposite数据
/// </summary>
public class FragmentCompositeDao : DaoBase
{
    public Dictionary<int, FragmentCompositeMeta> _dictData = new Dictionary<int, FragmentCompositeMeta>();

    public FragmentCompositeDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.FragmentCompositeDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                FragmentCompositeMeta meta = new FragmentCompositeMeta();
                meta.Init(jsonData[i]);
                // A row with a negative type or level, a level of 1000 or more, or a duplicate key
                // throws here, and the throw aborts construction.
                _dictData.Add(ConvertId(meta.Type, meta.Level), meta);
            }
        }
    }

    public static int ConvertId(int type, int level)
    {
        // These checks keep level within the three low decimal digits, so type 2 with level 15
        // becomes 2015, and ParseId splits it back.
        if (type < 0 || level < 0) {
            throw new ArgumentException("参数不能为负数");
        }
        if (level >= 1000) {
            throw new ArgumentException("level必须小于1000");
        }
        return level + type * 1000;
    }

    private string ParseId(int id)
    {
        int type = id / 1000;
        id = id - type * 1000;
        int level = id;
        return string.Format("type:{0},level:{1}", type, level);
    }

    public override IMeta Query(int key)
    {
        FragmentCompositeMeta meta;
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
