/*
 * Loads GM rows from GMDB and indexes each by its Text string, so Query takes that exact text and
 * returns the row, or nothing if none matches.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// GM数据
/// </summary>
public class GMDao : DaoBase
{
    public Dictionary<string, GMMeta> _dictData = new Dictionary<string, GMMeta>();

    public GMDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.GMDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                GMMeta meta = new GMMeta();
                meta.Init(jsonData[i]);
                // Text must be unique and non-null, because Dictionary.Add throws on a duplicate
                // or null key.
                _dictData.Add(meta.Text, meta);
            }
        }
    }

    public override IMeta Query(string key)
    {
        // TryGetValue throws ArgumentNullException when the key is null.
        GMMeta meta;
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> result = new List<IMeta>();
        foreach (IMeta meta in _dictData.Values)
        {
            result.Add(meta);
        }
        return result;
    }
}
