/*
 * Loads global text rows from GlobalTextDB and indexes them by their TalkId string, so Query
 * returns the row for a talk id, or nothing if none matches.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// GlobalText数据
/// </summary>
public class GlobalTextDao : DaoBase
{
    public Dictionary<string, GlobalTextMeta> _dictData = new Dictionary<string, GlobalTextMeta>();

    public GlobalTextDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.GlobalTextDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                GlobalTextMeta meta = new GlobalTextMeta();
                meta.Init(jsonData[i]);
                // Each TalkId must be unique and non-null, or Add throws during construction.
                _dictData.Add(meta.TalkId, meta);
            }
        }
    }

    public override IMeta Query(string key)
    {
        GlobalTextMeta meta;
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> result = new List<IMeta>();
        // Copies the values into a new list on every call.
        foreach (IMeta meta in _dictData.Values)
        {
            result.Add(meta);
        }
        return result;
    }
}
