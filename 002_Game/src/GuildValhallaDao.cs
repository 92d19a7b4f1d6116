/*
 * Loads GuildValhallaDB rows keyed by Level while tracking the highest Level, then uses that
 * ceiling in IsMaxLevel and GetNextLevel so level steps never pass it.
 */
using System.Collections.Generic;

public class GuildValhallaDao : DaoBase
{
    public Dictionary<long, GuildValhallaMeta> _dictData = new Dictionary<long, GuildValhallaMeta>();
    /// <summary>
    /// Starting at 1 means an empty table yields a ceiling of 1.
    /// </summary>
    private int _maxLevel = 1;
    public GuildValhallaDao()
    {

        var db = DaoManager.Instance.GetDB(DBName.GuildValhallaDB);

        if (db != null)
        {
            for (int i = 0, max = db.Count; i < max; i++)
            {
                GuildValhallaMeta meta = new GuildValhallaMeta();
                meta.Init(db[i]);

                if (meta.Level > _maxLevel)
                {
                    _maxLevel = meta.Level;
                }
                // A repeated Level makes Add throw.
                _dictData.Add(meta.Level, meta);
            }
        }

    }

    public override IMeta Query(int key)
    {
        long key2 = key;

        GuildValhallaMeta val = null;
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

    public bool IsMaxLevel(int level)
    {
        return level >= _maxLevel;
    }

    /// <summary>
    /// With a ceiling of 4, level 2 gives 3, and 3 or higher gives 4.
    /// </summary>
    public int GetNextLevel(int level)
    {
        level++;
        if (IsMaxLevel(level))
            return _maxLevel;
        return level;
    }
}
