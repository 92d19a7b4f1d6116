/*
 * Loads dragon claw rows keyed by item id and level packed into a long, and tracks the highest
 * level in a static field. Query expects that packed long, which callers build with the public
 * static ConvertId. The property and max-level helpers scan every value and compare fields
 * instead.
 */
using System.Collections.Generic;
public class DragonClawDao : DaoBase
{
    /// <summary>
    /// This field is static, so it is shared by all instances and only grows. It stays 0 for an
    /// empty or missing table.
    /// </summary>
    public static int maxLevel = 0;
    public Dictionary<long, DragonClawMeta> _dictData = new Dictionary<long, DragonClawMeta>();
    public DragonClawDao()
    {
        var db = DaoManager.Instance.GetDB(DBName.DragonClawDB);

        if (db != null)
        {
            for (int i = 0, j = db.Count; i < j; ++i)
            {
                DragonClawMeta meta = new DragonClawMeta();
                meta.Init(db[i]);
                var idx = ConvertId(meta.ItemIdx, meta.Level);
                // A repeated item id and level pair makes Add throw and stops the load.
                _dictData.Add(idx, meta);
                if (meta.Level > maxLevel)
                {
                    maxLevel = meta.Level;
                }
            }
        }
    }

    public static long ConvertId(int itemIdx, int level)
    {
        // Item 2001 at level 7 gives 2001*1000 + 7 = 2001007. The 1000L keeps the arithmetic in
        // long, and levels stay separate only below 1000.
        return itemIdx * 1000L + level;
    }

    /// <summary>
    /// Reverses ConvertId into readable text, so 2001007 becomes "{itemIdx:2001,type:7}".
    /// </summary>
    string ParseId(long id)
    {
        int itemIdx = (int)(id / 1000);
        id -= itemIdx * 1000L;
        int type = (int)id;

        return string.Format("{{itemIdx:{0},type:{1}}}", itemIdx, type);
    }

    public override IMeta Query(long key)
    {
        DragonClawMeta value;
        _dictData.TryGetValue(key, out value);
        return value;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();
        foreach (var item in _dictData.Values)
        {
            metas.Add(item);
        }
        return metas;
    }

    /// <summary>
    /// 获取当前战宠的属性
    /// </summary>
    /// <param name="itemIdx">道具id</param>
    /// <param name="level">等级</param>
    /// <returns>属性<属性id:属性值></returns>
    public Dictionary<int, int> GetDragClawPropDict(int itemIdx, int level)
    {
        Dictionary<int, int> propDict = new Dictionary<int, int>();
        foreach (var item in _dictData.Values)
        {
            DragonClawMeta meta = item;
            if (meta.ItemIdx == itemIdx && meta.Level == level)
            {
                if (!string.IsNullOrEmpty(meta.AddAttribute))
                {
                    // AddAttribute holds pipe-separated id:value pairs, so "1:50|3:20" gives {1:
                    // 50, 3: 20}. Any part without an int on both sides of the colon throws.
                    string[] pro = meta.AddAttribute.Split("|");
                    for (int i = 0; i < pro.Length; i++)
                    {
                        var proId = int.Parse(pro[i].Split(":")[0]);
                        var proValue = int.Parse(pro[i].Split(":")[1]);
                        // A repeated attribute id keeps its first value.
                        if (!propDict.ContainsKey(proId))
                        {
                            propDict.Add(proId, proValue);
                        }
                    }
                }
            }
        }

        return propDict;
    }

    public int GetDragClawMaxLevel(int itemIdx)
    {
        int level = 0;
        foreach (var item in _dictData.Values)
        {
            DragonClawMeta meta = item;
            if (meta.ItemIdx == itemIdx)
            {
                level += 1;
            }
        }
        // Counts the item's rows and subtracts one. If levels run from 0 to 5 (six rows) the
        // result is 5, and an item with no rows gives -1.
        return level - 1;
    }
}
