/*
 * Loads the riding model table from DaoManager at construction into a dictionary keyed by
 * ModelIdx. Query and QueryAll read only that dictionary.
 */
using System.Collections.Generic;

public class RidingModelDao : DaoBase
{
    public Dictionary<int, RidingModelMeta> _dictData = new Dictionary<int, RidingModelMeta>();

    public RidingModelDao()
    {
        var jsonData = Singleton<DaoManager>.Instance.GetDB(DBName.RidingModelDB);
        if (jsonData != null)
        {
            for (int i = 0, iMax = jsonData.Count; i < iMax; i++)
            {
                var meta = new RidingModelMeta();
                meta.Init(jsonData[i]);
                // Add throws on a repeated ModelIdx, so each model index needs one row.
                _dictData.Add(meta.ModelIdx, meta);
            }
        }
    }


    public override IMeta Query(int key) //@
    {
        int iKey = key;

        RidingModelMeta meta = null;
        _dictData.TryGetValue(iKey, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll() //@
    {
        var list = new List<IMeta>();
        foreach (IMeta meta in _dictData.Values)
        {
            list.Add(meta);
        }
        return list;
    }
}
