/*
 * Loads every LibraDB row into a LibraMeta keyed by ID; Query returns the row for an ID or null,
 * and QueryAll returns all rows as a new list.
 */
using System.Collections.Generic;

public class LibraDao : DaoBase
{
    public Dictionary<int, LibraMeta> _dictData = new Dictionary<int, LibraMeta>();

    public LibraDao()
    {
        var db = DaoManager.Instance.GetDB(DBName.LibraDB);

        if (db != null)
        {
            for (int i = 0, max = db.Count; i < max; i++)
            {
                LibraMeta meta = new LibraMeta();
                meta.Init(db[i]);
                // A repeated ID makes Add throw.
                _dictData.Add(meta.ID, meta);
            }
        }

    }


    public override IMeta Query(int key)
    {
        LibraMeta val = null;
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
