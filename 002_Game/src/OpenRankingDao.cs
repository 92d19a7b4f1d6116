/*
 * Loads ranking rows from OpenRankingDB and groups them by Type, keeping every row of a type in
 * file order. There is no lookup of a single row by id. Callers instead get the first row, a flat
 * list of all rows, or a copy of the grouping.
 */
using LitJson;
using System.Collections.Generic;
using System.Linq;

public class OpenRankingDao : DaoBase
{
    /// <summary>
    /// Type to its rows; a list is created only when a row is added to it, so none is empty.
    /// </summary>
    public Dictionary<int, List<OpenRankingMeta>> _dictData = new Dictionary<int, List<OpenRankingMeta>>();

    public OpenRankingDao()
    {
        var jsonData = DaoManager.Instance.GetDB(DBName.OpenRankingDB);
        if (null != jsonData)
        {
            for (int i = 0, n = jsonData.Count; i < n; ++i)
            {
                var meta = new OpenRankingMeta();
                meta.Init(jsonData[i]);

                if (!_dictData.ContainsKey(meta.Type))
                {
                    _dictData.Add(meta.Type, new List<OpenRankingMeta>());
                }

                _dictData[meta.Type].Add(meta);
            }
        }
    }

    /// <summary>
    /// Returns the first row of the first group in dictionary order; ElementAt throws when the
    /// table loaded no rows.
    /// </summary>
    public IMeta Query()
    {
        return _dictData.ElementAt(0).Value[0];
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();

        foreach (var list in _dictData.Values)
        {
            foreach (var e in list)
            {
                metas.Add(e);
            }
        }

        return metas;
    }


    /// <summary>
    /// Copies the grouping into new dictionary and list objects, so callers can change the result
    /// without touching _dictData; the row objects themselves are shared.
    /// </summary>
    public Dictionary<int, List<OpenRankingMeta>> QueryAllTypes()
    {
        Dictionary<int, List<OpenRankingMeta>> list = new Dictionary<int, List<OpenRankingMeta>>();

        foreach (var metas in _dictData)
        {
            for(int i = 0; i < metas.Value.Count; i++)
            {
                if(!list.ContainsKey(metas.Key))
                {
                    list.Add(metas.Key, new List<OpenRankingMeta>());
                }

                list[metas.Key].Add(metas.Value[i]);

            }
        }

        return list;
    }
}
