/*
 * Builds a GridIdx-keyed dictionary of GuardMeta from every GuardDB row at construction; Query
 * returns the row for a GridIdx or null, and QueryAll returns a fresh list of all rows.
 */
using System.Collections.Generic;

public class GuardDao : DaoBase
{
    public Dictionary<int, GuardMeta> _dictData = new Dictionary<int, GuardMeta>();

    public GuardDao()
    {

        var db = DaoManager.Instance.GetDB(DBName.GuardDB);

        if (db != null)
        {
            for (int i = 0, max = db.Count; i < max; i++)
            {
                GuardMeta meta = new GuardMeta();
                meta.Init(db[i]);
                // Each GridIdx may appear only once; a repeat makes Add throw.
                _dictData.Add(meta.GridIdx, meta);
            }
        }

    }

    public override IMeta Query(int key)
    {
        GuardMeta val = null;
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
