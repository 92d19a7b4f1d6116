/*
 * Loads GuildSummonMonsterDB rows into GuildSummonMonsterMeta objects keyed by MonsterId at
 * construction; Query returns the row for a monster id or null, and QueryAll returns every row in
 * a new list.
 */
using System.Collections.Generic;

public class GuildSummonMonsterDao : DaoBase
{
    public Dictionary<int, GuildSummonMonsterMeta> _dictData = new Dictionary<int, GuildSummonMonsterMeta>();

    public GuildSummonMonsterDao()
    {

        var db = DaoManager.Instance.GetDB(DBName.GuildSummonMonsterDB);

        if (db != null)
        {
            for (int i = 0, max = db.Count; i < max; i++)
            {
                GuildSummonMonsterMeta meta = new GuildSummonMonsterMeta();
                meta.Init(db[i]);
                // A repeated MonsterId makes Add throw and halts loading.
                _dictData.Add(meta.MonsterId, meta);
            }
        }

    }

    public override IMeta Query(int key)
    {
        GuildSummonMonsterMeta val = null;
        _dictData.TryGetValue(key, out val);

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
