/*
 * Loads GodMoon rows from GodMoonDB, keyed by the activity id and the row's own Id packed into one
 * int. Callers build keys with the public ConvertId.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// GodMoon数据
/// </summary>
public class GodMoonDao : DaoBase
{
    public Dictionary<int, GodMoonMeta> _dictData = new Dictionary<int, GodMoonMeta>();

    public GodMoonDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.GodMoonDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                GodMoonMeta meta = new GodMoonMeta();
                meta.Init(jsonData[i]);
                int id = ConvertId(meta.ActID, meta.Id);
                _dictData.Add(id, meta);
            }
        }
    }

    public static int ConvertId(int actId, int id)
    {
        // actId 12 with id 7 gives 120007; keys stay distinct only while id is between 0 and 9999.
        return actId * 10000 + id;
    }

    private string ParseId(int id)
    {
        // Splits at the ten-thousands place to undo ConvertId.
        int actId = id / 10000;
        id = id - actId * 10000;
        return string.Format("{{actId:{0},id:{1}}}", actId, id);
    }

    public override IMeta Query(int key)
    {
        GodMoonMeta meta;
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
