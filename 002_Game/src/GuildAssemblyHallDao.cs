/*
 * Reads every GuildAssemblyHallDB row into a GuildAssemblyHallMeta and stores it under its idx in
 * a long-keyed dictionary, which Query and QueryAll serve.
 */
using System.Collections.Generic;

public class GuildAssemblyHallDao : DaoBase
{
    public Dictionary<long, GuildAssemblyHallMeta> _dictData = new Dictionary<long, GuildAssemblyHallMeta>();

    public GuildAssemblyHallDao()
    {

        var db = DaoManager.Instance.GetDB(DBName.GuildAssemblyHallDB);

        if (db != null)
        {
            for (int i = 0, max = db.Count; i < max; i++)
            {
                GuildAssemblyHallMeta meta = new GuildAssemblyHallMeta();
                meta.Init(db[i]);
                // A repeated idx makes Add throw and stops construction.
                _dictData.Add(meta.idx, meta);
            }
        }

    }

    public override IMeta Query(int key)
    {
        // The int argument is widened to long to match the dictionary key; unknown keys return
        // null.
        long key2 = key;

        GuildAssemblyHallMeta val = null;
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
