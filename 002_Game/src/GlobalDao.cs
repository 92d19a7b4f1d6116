/*
 * Holds the single global settings row from GlobalDB; every query returns that one object,
 * whatever the key.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Global数据
/// </summary>
public class GlobalDao : DaoBase
{
    private GlobalMeta _meta;

    public GlobalDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.GlobalDB);
        if (jsonData != null)
        {
            _meta = new GlobalMeta();
            // Reads only the first row; any further rows are ignored.
            _meta.Init(jsonData[0]);
        }
    }

    public override IMeta Query(int key)
    {
        return _meta;
    }

    public override List<IMeta> QueryAll()
    {
        return new List<IMeta>() { _meta };
    }

    public static GlobalMeta GetGlobal()
    {
        // Goes through DaoManager with key 1, which this class's Query ignores, and casts the
        // result to GlobalMeta.
        return DaoManager.Instance.Query(DBName.GlobalDB, 1, true) as GlobalMeta;
    }
}
