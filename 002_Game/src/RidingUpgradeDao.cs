/*
 * Loads the riding upgrade table into a dictionary keyed by one int packed from RidingIdx and
 * Level. Callers build the key with ConvertId and pass it to Query. ParseId turns a key back into
 * readable text.
 */
using System.Collections.Generic;

public class RidingUpgradeDao : DaoBase
{
    public Dictionary<int, RidingUpgradeMeta> _dictData = new Dictionary<int, RidingUpgradeMeta>();

    public RidingUpgradeDao()
    {
        var jsonData = Singleton<DaoManager>.Instance.GetDB(DBName.RidingUpgradeDB);
        if (jsonData != null)
        {
            for (int i = 0, iMax = jsonData.Count; i < iMax; i++)
            {
                var meta = new RidingUpgradeMeta();
                meta.Init(jsonData[i]);
                // Add throws if two rows share both RidingIdx and Level, because they pack to the
                // same key.
                _dictData.Add(ConvertId(meta.RidingIdx,meta.Level), meta);
            }
        }
    }


    public override IMeta Query(int key) //同2
    {
        int iKey = key;

        RidingUpgradeMeta meta = null;
        _dictData.TryGetValue(iKey, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll() //同2
    {
        var list = new List<IMeta>();
        foreach (IMeta meta in _dictData.Values)
        {
            list.Add(meta);
        }
        return list;
    }

    /// <summary>
    /// Packs the ids as id times 100 plus level. For example, riding 5 at level 7 gives 507. The
    /// packing can be undone only for levels from 0 to 99.
    /// </summary>
    static public int ConvertId(int id, int level)
    {
        return level + id * 100;
    }
    /// <summary>
    /// Reverses ConvertId. 507 / 100 gives 5, the remainder is 7, and the result is "{id:5,day:7}",
    /// with the level part labelled day.
    /// </summary>
    private string ParseId(int key)
    {
        int id = key / 100;
        key = key - id * 100;
        int day = key;
        return string.Format("{{id:{0},day:{1}}}", id, day);
    }
}
