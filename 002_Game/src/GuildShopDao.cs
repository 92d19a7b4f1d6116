/*
 * Turns every GuildShopDB row into a GuildShopMeta keyed by its Level, so Query takes a level
 * (widened to long) and returns that row or null, and QueryAll lists all rows.
 */
using System.Collections.Generic;

public class GuildShopDao : DaoBase
{
    public Dictionary<long, GuildShopMeta> _dictData = new Dictionary<long, GuildShopMeta>();

    public GuildShopDao()
    {

        var db = DaoManager.Instance.GetDB(DBName.GuildShopDB);

        if (db != null)
        {
            for (int i = 0, max = db.Count; i < max; i++)
            {
                GuildShopMeta meta = new GuildShopMeta();
                meta.Init(db[i]);
                // Each Level may appear only once; a repeat makes Add throw.
                _dictData.Add(meta.Level, meta);
            }
        }

    }

    public override IMeta Query(int key)
    {
        long key2 = key;

        GuildShopMeta val = null;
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
