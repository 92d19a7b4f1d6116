/*
 * Groups zone settlement rows by their MapCode string and keeps table order inside each group.
 * Per-map lists are read through GetWingZoneMetas. Query is refused, and QueryAll flattens every
 * group into one list.
 */
#region
using System.Collections.Generic;
using LitJson;
#endregion

//翅膀试炼结算配置数据
public class WingZoneDao : DaoBase
{
    public Dictionary<string, List<WingZoneMeta>> _dictData = new();
    public WingZoneDao()
    {
        var jsonData = DaoManager.Instance.GetDB(DBName.WingZoneDB);
        if (jsonData != null)
            for (var i = 0; i < jsonData.Count; ++i)
            {
                var meta = new WingZoneMeta();
                meta.Init(jsonData[i]);
                if (_dictData.ContainsKey(meta.MapCode))
                {
                    _dictData[meta.MapCode].Add(meta);
                }
                else
                {
                    _dictData.Add(meta.MapCode, new List<WingZoneMeta> {meta});
                }
            }
    }

    /// <summary>
    /// Always logs an error and returns null, since rows here have no single key.
    /// </summary>
    public override IMeta Query(int key)
    {
        Logger.LogError("WingZoneDao 是组数据不提供Query");
        return null;
    }

    public override List<IMeta> QueryAll()
    {
        var metas = new List<IMeta>();
        foreach (var item in _dictData.Values)
        for (var i = 0; i < item.Count; i++)
            metas.Add(item[i]);
        return metas;
    }

    /// <summary>
    /// A known map code returns the stored list itself. An unknown one returns a new empty list
    /// that is not kept.
    /// </summary>
    public List<WingZoneMeta> GetWingZoneMetas(string mapCode)
    {
        if (_dictData.ContainsKey(mapCode))
            return _dictData[mapCode];
        return new List<WingZoneMeta>();
    }
}
