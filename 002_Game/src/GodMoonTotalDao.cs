/*
 * Loads GodMoonTotal rows from GodMoonTotalDB using the same key as GodMoonDao: activity times
 * 10000 plus id. Here ConvertId is private, so outside callers must compute actId * 10000 + id
 * themselves to use Query.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// GodMoonTotal数据
/// </summary>
public class GodMoonTotalDao : DaoBase
{
    public Dictionary<int, GodMoonTotalMeta> _dictData = new Dictionary<int, GodMoonTotalMeta>();

    public GodMoonTotalDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.GodMoonTotalDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                GodMoonTotalMeta meta = new GodMoonTotalMeta();
                meta.Init(jsonData[i]);
                // Uses the row's ID field; if two rows share the same ActID and ID, Add throws.
                int id = ConvertId(meta.ActID, meta.ID);
                _dictData.Add(id, meta);
            }
        }
    }

    private int ConvertId(int actId, int id)
    {
        // actId 3 with ID 45 gives 30045.
        return actId * 10000 + id;
    }

    private string ParseId(int id)
    {
        int actId = id / 10000;
        id = id - actId * 10000;
        return string.Format("{{actId:{0},id:{1}}}", actId, id);
    }

    public override IMeta Query(int key)
    {
        GodMoonTotalMeta meta;
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> result = new List<IMeta>();
        foreach (IMeta v in _dictData.Values)
        {
            result.Add(v);
        }
        return result;
    }
}
