/*
 * Loads the rune level table into a dictionary keyed by a value packed from Id and Level. While
 * loading, it also records the lowest and highest level seen for each Id. Query takes a GameData
 * holding "Id" and "Level", packs them the same way as the loader and returns the matching row.
 * GetRuneLvRange returns the recorded [lowest, highest] pair for an Id.
 */
using System;
using System.Collections.Generic;

public class RuneUpLvDao : DaoBase
{
    public Dictionary<long, RuneUpLvMeta> _dictData = new Dictionary<long, RuneUpLvMeta>();
    /// <summary>
    /// Maps each rune Id to an array of two ints: index 0 holds the lowest level seen and index 1
    /// the highest.
    /// </summary>
    public Dictionary<int, int[]> _dictLvRange = new Dictionary<int, int[]>();
    public RuneUpLvDao()
    {
        var jsonData = Singleton<DaoManager>.Instance.GetDB(DBName.RuneUpLvDB);
        if (jsonData != null)
        {
            for (int i = 0, iMax = jsonData.Count; i < iMax; i++)
            {
                var meta = new RuneUpLvMeta();
                meta.Init(jsonData[i]);
                // The packed int key is widened to long when it is added. Add throws if two rows
                // share both Id and Level.
                int Id = ConvertId(meta.Id, meta.Level);
                _dictData.Add(Id, meta);

                int[] range;
                if (!_dictLvRange.TryGetValue(meta.Id,out range))
                {
                    range = new int[2];
                    _dictLvRange.Add(meta.Id,range);
                }

                // Zero marks a slot not yet filled, so the first level seen sets it. For example,
                // levels 3, 1 and 5 for one Id end as [1, 5].
                if (range[0] == 0)
                {
                    range[0] = meta.Level;
                }
                else            
                {
                    range[0] = Math.Min(range[0], meta.Level);
                }
                if (range[1] == 0)
                {
                    range[1] = meta.Level;
                }
                else 
                {
                    range[1] = Math.Max(range[1], meta.Level);
                }
            }
        }
    }

    /// <summary>
    /// Packs the ids as Level times 1000000 plus Id. For example, Id 205 at level 3 gives 3000205.
    /// </summary>
    private int ConvertId(int Id,int Level)
    {
        return Level * 1000000 + Id;
    }

    public override IMeta Query(GameData key) //@
    {
        GameData meta = key;
        // Both fields are cast to int and packed by ConvertId, so the lookup matches the keys the
        // constructor stored.
        int Id = ConvertId((int)meta["Id"], (int)meta["Level"]);
        RuneUpLvMeta runeMeta = null;
        _dictData.TryGetValue(Id, out runeMeta);
        return runeMeta;
    }

    public override List<IMeta> QueryAll() //@
    {
        var list = new List<IMeta>();
        foreach (IMeta meta in _dictData.Values)
        {
            list.Add(meta);
        }
        return list;
    }
    /// <summary>
    /// 获取符文的有效等级区间
    /// </summary>
    public int[] GetRuneLvRange(int itemId)
    {
        int[] range;
        if (!_dictLvRange.TryGetValue(itemId, out range))
        {
            Logger.LogError(string.Format("符文等级表找不到结晶id {0} 的等级区间关系", itemId));
        }
        // Returns the stored array itself, so a caller that changes it also changes the data held
        // here. When the Id is unknown, an error is logged and null is returned.
        return range;
    }
}
