/*
 * Loads function-interface link rows from FunctionInterfaceLinkDB into a dictionary keyed by each
 * row's long Id, and looks them up by an int key.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// FunctionInterfaceLink数据
/// </summary>
public class FunctionInterfaceLinkDao : DaoBase
{
    public Dictionary<long, FunctionInterfaceLinkMeta> _dictData = new Dictionary<long, FunctionInterfaceLinkMeta>();

    public FunctionInterfaceLinkDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.FunctionInterfaceLinkDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                FunctionInterfaceLinkMeta meta = new FunctionInterfaceLinkMeta();
                meta.Init(jsonData[i]);
                // A duplicate Id makes Add throw during construction.
                _dictData.Add(meta.Id, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        // Widens the int key to long so it matches the dictionary's key type; ids beyond the int
        // range cannot be reached through this method.
        long key0 = key;
        FunctionInterfaceLinkMeta meta;
        _dictData.TryGetValue(key0, out meta);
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
