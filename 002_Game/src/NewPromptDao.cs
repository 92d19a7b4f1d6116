/*
 * Loads prompt rows from NewPromptDB into a dictionary keyed by Id, with an int lookup and a full
 * listing.
 */
using LitJson;
using System.Collections.Generic;

public class NewPromptDao : DaoBase
{
    public Dictionary<long, NewPromptMeta> _dictData = new Dictionary<long, NewPromptMeta>();

    public NewPromptDao()
    {
        var jsonData = DaoManager.Instance.GetDB(DBName.NewPromptDB);
        if (null != jsonData)
        {
            for (int i = 0, n = jsonData.Count; i < n; ++i)
            {
                var meta = new NewPromptMeta();
                meta.Init(jsonData[i]);
                // A repeated Id makes Add throw and stops construction.
                _dictData.Add(meta.Id, meta);
            }
        }
    }


    public override IMeta Query(int key)
    {
        // The int key is widened to long to match the dictionary.
        long convertId = key;
        NewPromptMeta _out = null;

        _dictData.TryGetValue(convertId, out _out);

        return _out;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> metas = new List<IMeta>();

        foreach (var e in _dictData.Values)
        {
            metas.Add(e);
        }

        return metas;
    }
}
