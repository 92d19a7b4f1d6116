/*
 * Loads GuildHallDB rows keyed by idx and records the highest Level seen; the level helpers use
 * that ceiling to clamp level steps, and GetMaximumByLevel reads a row's Maximum.
 */
using System.Collections.Generic;

public class GuildHallDao : DaoBase
{
    public Dictionary<long, GuildHallMeta> _dictData = new Dictionary<long, GuildHallMeta>();
    /// <summary>
    /// Starts at 1, so an empty or missing table still reports a maximum level of 1.
    /// </summary>
    private int _maxLevel = 1;

    public GuildHallDao()
    {

        var db = DaoManager.Instance.GetDB(DBName.GuildHallDB);

        if (db != null)
        {
            for (int i = 0, max = db.Count; i < max; i++)
            {
                GuildHallMeta meta = new GuildHallMeta();
                meta.Init(db[i]);
                _dictData.Add(meta.idx, meta);

                if (meta.Level > _maxLevel)
                {
                    _maxLevel = meta.Level;
                }
            }
        }

    }

    public override IMeta Query(int key)
    {
        long key2 = key;

        GuildHallMeta val = null;
        _dictData.TryGetValue(key2, out val);

        return val;
    }

    public override List<IMeta> QueryAll()
    {
        var list = new List<IMeta>();
        foreach (var val in _dictData.Values)
        {
            list.Add(val);
        }

        return list;
    }

    public int GetMaximumByLevel(int level)
    {
        // Looks up the row whose idx equals level; a negative level or a missing row returns 0.
        IMeta row = Query(level);
        if (level < 0 || row == null)
            return 0;
        GuildHallMeta meta = row as GuildHallMeta;
        return meta.Maximum;
    }

    /// <summary>
    /// With a ceiling of 5, level 3 gives 4, while 4 and anything above clamp to 5.
    /// </summary>
    public int GetNextLevel(int level)
    {
        level++;
        if (IsMaxLevel(level))
            return _maxLevel;
        return level;
    }

    public bool IsMaxLevel(int level)
    {
        return level >= _maxLevel;
    }
}
