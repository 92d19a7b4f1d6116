/*
 * Loads GuildActivityDB rows into GuildActivityMeta objects keyed by an int that packs SeasonId
 * and Type, and answers lookups from that dictionary; ConvertId is the shared way to build a key
 * for Query.
 */
using System;
using System.Collections.Generic;

public class GuildActivityDao : DaoBase
{
    public Dictionary<int, GuildActivityMeta> _dictData = new Dictionary<int, GuildActivityMeta>();

    public GuildActivityDao()
    {

        var db = DaoManager.Instance.GetDB(DBName.GuildActivityDB);

        if (db != null)
        {
            for (int i = 0, max = db.Count; i < max; i++)
            {
                GuildActivityMeta meta = new GuildActivityMeta();
                meta.Init(db[i]);
                _dictData.Add(ConvertId(meta.SeasonId, meta.Type), meta);
            }
        }

    }

    /// <summary>
    /// Season 12 and type 5 give 12005. Type must stay within 0–999, otherwise it spills into the
    /// season digits and keys can collide.
    /// </summary>
    public static int ConvertId(int seasonId, int type)
    {
        return seasonId * 1000 + type;
    }

    /// <summary>
    /// Splits a packed key back into text, so 12005 becomes {seasonId:12,type:5}.
    /// </summary>
    private string ParseId(int id)
    {
        int seasonId = id / 1000;
        id -= seasonId * 1000;

        int type = id;

        return string.Format("{{seasonId:{0},type:{1}}}", seasonId, type);
    }


    public override IMeta Query(int key)
    {
        GuildActivityMeta val = null;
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
