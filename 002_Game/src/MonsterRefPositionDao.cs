/*
 * Loads spawn-position rows from MonsterRefPositionDB into a dictionary keyed by a combined map
 * and position id, and into per-map lists sorted by PositionID. The constructor and Query both
 * build that key with ConvertId, so they must keep using the same formula.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
public class MonsterRefPositionDao : DaoBase
{
    public Dictionary<long, MonsterRefPositionMeta> _dictData = new Dictionary<long, MonsterRefPositionMeta>();
    /// <summary>
    /// Map id to its rows in ascending PositionID order.
    /// </summary>
    public Dictionary<int, List<MonsterRefPositionMeta>> _dictByMap = new Dictionary<int, List<MonsterRefPositionMeta>>();
    public MonsterRefPositionDao()
    {
        var jsonData = DaoManager.Instance.GetDB(DBName.MonsterRefPositionDB);
        if (null != jsonData)
        {
            for (int i = 0, n = jsonData.Count; i < n; ++i)
            {
                var meta = new MonsterRefPositionMeta();
                meta.Init(jsonData[i]);
                // Two rows with the same map and position produce the same key and make Add throw.
                _dictData.Add(ConvertId(meta.MapID, meta.PositionID), meta);
                if(!_dictByMap.ContainsKey(meta.MapID))
                {
                    _dictByMap.Add(meta.MapID, new List<MonsterRefPositionMeta>());
                }
                _dictByMap[meta.MapID].Add(meta);
            }
            foreach (var list in _dictByMap.Values)
            {
                list.Sort((a, b) => 
                {
                    return a.PositionID.CompareTo(b.PositionID);
                });
            }
        }
    }


    /// <summary>
    /// Expects the GameData to hold integer fields "mapID" and "positionID"; for example map 12
    /// with position 34 looks up key 12000034.
    /// </summary>
    public override IMeta Query(GameData key)
    {
        GameData gd = key;
        int mapID = (int)gd["mapID"];
        int positionID = (int)gd["positionID"];

        MonsterRefPositionMeta _out = null;
        _dictData.TryGetValue(ConvertId(mapID, positionID), out _out);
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

    /// <summary>
    /// 地图编号 * 1000000 + 位置编号
    /// </summary>
    /// <param name="mapID"></param>
    /// <param name="positionID"></param>
    /// <returns></returns>
    private long ConvertId(int mapID, int positionID)
    {
        // The multiplication is done in long, so a large mapID does not overflow int; positionID
        // must stay below 1000000 or keys of neighbouring maps collide.
        return mapID * 1000000L + positionID;
    }
    /// <summary>
    /// mapCode is parsed with int.Parse, so a non-numeric code throws; a known map returns the
    /// cached list and an unknown one a new empty list.
    /// </summary>
    public List<MonsterRefPositionMeta> GetMapMetas(string mapCode)
    {
        List<MonsterRefPositionMeta> list;

        if (_dictByMap.TryGetValue(int.Parse(mapCode), out list))
        {
            return list;
        }
        return new List<MonsterRefPositionMeta>();
    }
}
