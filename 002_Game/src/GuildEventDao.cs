/*
 * Indexes each GuildEventDB row, as an initialised GuildEventMeta, by its ID in a long-keyed
 * dictionary; Query returns the matching row or null, and QueryAll returns all rows in a new list.
 */
using System.Collections.Generic;

public class GuildEventDao : DaoBase
{
    public Dictionary<long, GuildEventMeta> _dictData = new Dictionary<long, GuildEventMeta>();

    public GuildEventDao()
    {

        var db = DaoManager.Instance.GetDB(DBName.GuildEventDB);

        if (db != null)
        {
            for (int i = 0, max = db.Count; i < max; i++)
            {
                GuildEventMeta meta = new GuildEventMeta();
                meta.Init(db[i]);
                // A duplicate ID makes Add throw.
                _dictData.Add(meta.ID, meta);
            }
        }

    }

    public override IMeta Query(int key)
    {
        long key2 = key;

        GuildEventMeta val = null;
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
