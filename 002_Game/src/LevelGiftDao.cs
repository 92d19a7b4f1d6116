/*
 * Turns each LevelGiftDB row into a LevelGiftMeta keyed by ID in a long-keyed dictionary; Query
 * widens its int ID to long and returns the row or null, and QueryAll returns all rows.
 */
using System.Collections.Generic;

public class LevelGiftDao : DaoBase
{
    public Dictionary<long, LevelGiftMeta> _dictData = new Dictionary<long, LevelGiftMeta>();

    public LevelGiftDao()
    {

        var db = DaoManager.Instance.GetDB(DBName.LevelGiftDB);

        if (db != null)
        {
            for (int i = 0, max = db.Count; i < max; i++)
            {
                LevelGiftMeta meta = new LevelGiftMeta();
                meta.Init(db[i]);
                // Duplicate IDs make Add throw.
                _dictData.Add(meta.ID, meta);
            }
        }

    }

    public override IMeta Query(int key)
    {
        long key2 = key;

        LevelGiftMeta val = null;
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

}
