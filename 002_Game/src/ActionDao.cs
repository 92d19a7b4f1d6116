/*
 * Builds a lookup of action rows keyed by a number that combines animation id and gender, and
 * serves single and full queries from it.
 */
using System.Collections.Generic;

public class ActionDao : DaoBase
{
    public Dictionary<long, ActionMeta> _dictData = new Dictionary<long, ActionMeta>();

    public ActionDao()
    {
        var db = Singleton<DaoManager>.Instance.GetDB(DBName.ActionDB);
        if (db != null)
        {
            for (int i = 0; i < db.Count; i++)
            {
                var meta = new ActionMeta();
                meta.Init(db[i]);

                // Add throws on a repeated animation id and gender pair, so each pair must appear
                // once in the table.
                long key = ConvertId(meta.AnimId, meta.Gender);

                _dictData.Add(key, meta);
            }
        }
    }

    /// <summary>
    /// Gender takes the billions place: gender 1 and action 250 give 1000000250, and ParseId splits
    /// that back into "{actionId:250,gender:1}".
    /// </summary>
    public static long ConvertId(int actionId, int gender)
    {
        return gender * 1000000000L + actionId;
    }

    string ParseId(long id)
    {
        int gender = (int)(id / 1000000000L);
        id -= gender * 1000000000L;

        int actionId = (int)id;

        return string.Format("{{actionId:{0},gender:{1}}}", actionId, gender);
    }

    /// <summary>
    /// A missing key yields null.
    /// </summary>
    public override IMeta Query(long key)
    {
        ActionMeta value;
        _dictData.TryGetValue(key, out value);
        return value;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> list = new List<IMeta>();
        foreach (IMeta meta in _dictData.Values)
        {
            list.Add(meta);
        }
        return list;
    }

}
