/*
 * Loads GuildBadgeDB rows into GuildBadgeMeta objects keyed by ID; Query returns null silently on
 * a miss, whereas GetCfgByIndex performs the same lookup but logs a message when the ID is absent.
 */
using System.Collections.Generic;

public class GuildBadgeDao : DaoBase
{
    public Dictionary<long, GuildBadgeMeta> _dictData = new Dictionary<long, GuildBadgeMeta>();

    public GuildBadgeDao()
    {

        var db = DaoManager.Instance.GetDB(DBName.GuildBadgeDB);

        if (db != null)
        {
            for (int i = 0, max = db.Count; i < max; i++)
            {
                GuildBadgeMeta meta = new GuildBadgeMeta();
                meta.Init(db[i]);
                _dictData.Add(meta.ID, meta);
            }
        }

    }

    public override IMeta Query(int key)
    {
        // Widened to long because the dictionary is keyed by long.
        long key2 = key;

        GuildBadgeMeta val = null;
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

    /// <summary>
    /// The int index converts implicitly to the long key; on a miss the method logs and returns
    /// null.
    /// </summary>
    public IMeta GetCfgByIndex(int index)
    {
        GuildBadgeMeta val;
        if (_dictData.TryGetValue(index, out val))
        {
            return val;
        }
        Logger.Log("公会旗帜 => 未找到对应的旗帜类型");
        return null;
    }
}
