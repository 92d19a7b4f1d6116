/*
 * Maps server ids to cross-server configs. Rows from kfConfigDB are keyed by ZoneID, and on the
 * first lookup a server-to-zone map is built from each row's ZoneArea. Query turns a server id
 * into a ZoneID through that map and returns the matching row, or null when the server has no
 * zone.
 */
using System.Collections.Generic;

public class kfConfigDao : DaoBase
{
    public Dictionary<string, kfConfigMeta> _dictData = new Dictionary<string, kfConfigMeta>();

    /// <summary>
    /// Built lazily by GetZoneID and never rebuilt, so rows added to _dictData afterwards are not
    /// reflected unless this is reset to null.
    /// </summary>
    public Dictionary<int, string> _zoneMap;
    public kfConfigDao()
    {

        var db = DaoManager.Instance.GetDB(DBName.kfConfigDB);

        if (db != null)
        {
            for (int i = 0, max = db.Count; i < max; i++)
            {
                kfConfigMeta meta = new kfConfigMeta();
                meta.Init(db[i]);
                _dictData.Add(meta.ZoneID, meta);
            }
        }

    }

    public override IMeta Query(int serverId)
    {
        string zoneId = GetZoneID(serverId);
        kfConfigMeta val = null;
        if (!string.IsNullOrEmpty(zoneId))
        {
            // The second GetZoneID call reads the already-built map.
            _dictData.TryGetValue(GetZoneID(serverId), out val);
        }

        return val;
    }

    public override List<IMeta> QueryAll()
    {
        var list = new List<IMeta>();
        foreach (var val in _dictData.Values)
        {
            list.Add(val);
        }

        return list;
    }

    private string GetZoneID(int serverId)
    {
        string zoneId = string.Empty;
        if (_zoneMap == null)
        {
            _zoneMap = new Dictionary<int, string>();
            foreach (var item in _dictData.Values)
            {
                foreach (var zoneArray in item.ZoneArea.Values)
                {
                    // Lists with two or more entries are treated as an inclusive range from the
                    // first to the second, so [10, 12] covers 10, 11 and 12; shorter lists name
                    // one server.
                    if (zoneArray.Count > 1)
                    {
                        for (int id = zoneArray[0]; id <= zoneArray[1]; id++)
                        {
                            string conflictZoneID;
                            // The first zone to claim a server keeps it; later claims are logged
                            // and skipped.
                            if (_zoneMap.TryGetValue(id, out conflictZoneID))
                            {
                                Logger.LogError(string.Format("服务器 {0} zoneID重复匹配到base{1} new {2}", id, conflictZoneID, item.ZoneID));
                                continue;
                            }
                            _zoneMap.Add(id, item.ZoneID);
                        }
                    }
                    else
                    {
                        string conflictZoneID;
                        if (_zoneMap.TryGetValue(zoneArray[0], out conflictZoneID))
                        {
                            Logger.LogError(string.Format("服务器 {0} zoneID重复匹配到base{1} new {2}", zoneArray[0], conflictZoneID, item.ZoneID));
                            continue;
                        }
                        _zoneMap.Add(zoneArray[0], item.ZoneID);
                    }
                }
            }
        }

        // On a miss TryGetValue sets zoneId to null, which Query treats as not found.
        if (!_zoneMap.TryGetValue(serverId, out zoneId))
        {
            Logger.LogDebug(string.Format("当前服务器 {0} 没有找到匹配的跨服配置", serverId));
        }
        return zoneId;
    }
}
