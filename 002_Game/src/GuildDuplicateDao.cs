/*
 * Creates one GuildDuplicateMeta per GuildDuplicateDB row at construction and indexes it by ID, so
 * Query can fetch a row by int ID (widened to long) and QueryAll can list every row.
 */
using System.Collections.Generic;

public class GuildDuplicateDao : DaoBase
{
    public Dictionary<long, GuildDuplicateMeta> _dictData = new Dictionary<long, GuildDuplicateMeta>();

    public GuildDuplicateDao()
    {

        var db = DaoManager.Instance.GetDB(DBName.GuildDuplicateDB);

        if (db != null)
        {
            for (int i = 0, max = db.Count; i < max; i++)
            {
                GuildDuplicateMeta meta = new GuildDuplicateMeta();
                meta.Init(db[i]);
                // IDs must be unique; a repeat makes Add throw.
                _dictData.Add(meta.ID, meta);
            }
        }

    }

    public override IMeta Query(int key)
    {
        long key2 = key;

        GuildDuplicateMeta val = null;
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
