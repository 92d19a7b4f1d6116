/*
 * Indexes every KfSeverNameDB row, as a KfSeverNameMeta, by its SeverNum at construction; Query
 * returns the row for that number or null, and QueryAll returns all rows.
 */
using System.Collections.Generic;

public class KfSeverNameDao : DaoBase
{
    public Dictionary<int, KfSeverNameMeta> _dictData = new Dictionary<int, KfSeverNameMeta>();

    public KfSeverNameDao()
    {

        var db = DaoManager.Instance.GetDB(DBName.KfSeverNameDB);

        if (db != null)
        {
            for (int i = 0, max = db.Count; i < max; i++)
            {
                KfSeverNameMeta meta = new KfSeverNameMeta();
                meta.Init(db[i]);
                // A duplicate SeverNum makes Add throw.
                _dictData.Add(meta.SeverNum, meta);
            }
        }

    }

    public override IMeta Query(int key)
    {
        KfSeverNameMeta val = null;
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
