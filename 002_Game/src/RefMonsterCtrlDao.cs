/*
 * Loads the monster refresh control table into a dictionary keyed by a string built from GroupId
 * and RefTime. To find a row, a caller builds its key with ConvertId and passes that to Query.
 */
using System.Collections.Generic;

public class RefMonsterCtrlDao : DaoBase
{
    public Dictionary<string, RefMonsterCtrlMeta> _dictData = new Dictionary<string, RefMonsterCtrlMeta>();

    public RefMonsterCtrlDao()
    {
        var jsonData = Singleton<DaoManager>.Instance.GetDB(DBName.RefMonsterCtrlDB);
        if (jsonData != null)
        {
            for (int i = 0, iMax = jsonData.Count; i < iMax; i++)
            {
                var meta = new RefMonsterCtrlMeta();
                meta.Init(jsonData[i]);
                // Add throws if two rows share both GroupId and RefTime, because they produce the
                // same key.
                _dictData.Add(ConvertId(meta.GroupId,meta.RefTime), meta);
            }
        }
    }


    public override IMeta Query(string key) //同2
    {
        RefMonsterCtrlMeta meta = null;
        _dictData.TryGetValue(key, out meta);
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
    /// Joins the two parts with an underscore: group 3 and refTime "0800" give "3_0800". A key must
    /// be built the same way for Query to find the row.
    /// </summary>
    static public string ConvertId(int groupId, string refTime)
    {
        return string.Format("{0}_{1}", groupId, refTime);
    }
    /// <summary>
    /// The string key already shows both parts, so it is returned as given.
    /// </summary>
    private string ParseId(string id)
    {
        return id;
    }
}
