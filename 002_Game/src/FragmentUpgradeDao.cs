/*
 * Loads fragment upgrade rows from FragmentUpgradeDB, packs type and Level into one int key, and
 * serves Query and QueryAll from that dictionary.
 */
using System.Collections.Generic;
using LitJson;
using System;

/// <summary>
/// FragmentUpgrade数据
/// </summary>
public class FragmentUpgradeDao : DaoBase
{
    public Dictionary<int, FragmentUpgradeMeta> _dictData = new Dictionary<int, FragmentUpgradeMeta>();

    public FragmentUpgradeDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.FragmentUpgradeDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                FragmentUpgradeMeta meta = new FragmentUpgradeMeta();
                meta.Init(jsonData[i]);
                _dictData.Add(ConvertId(meta.Type, meta.Level), meta);
            }
        }
    }

    public static int ConvertId(int type, int Level)
    {
        // Negative values, or a Level of 1000 or more, throw ArgumentException; for example, type
        // 5 with Level 120 packs to 5120.
        if (type < 0 || Level < 0) {
            throw new ArgumentException("参数不能为负数");
        }
        if (Level >= 1000) {
            throw new ArgumentException("Level必须小于1000");
        }
        return Level + type * 1000;
    }

    private string ParseId(int id)
    {
        // Dividing by 1000 recovers type, and the remainder is Level, which matches the range that
        // ConvertId enforces.
        int type = id / 1000;
        id = id - type * 1000;
        int Level = id;
        return string.Format("type:{0},Level:{1}", type, Level);
    }

    public override IMeta Query(int key)
    {
        FragmentUpgradeMeta meta;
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
