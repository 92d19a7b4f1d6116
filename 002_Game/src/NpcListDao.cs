/*
 * Loads NPC rows from NpcListDB keyed by NpcCode, and groups the rows that have a map into per-map
 * lists sorted by their Sort value. Map queries filter each list against ACModel at call time. The
 * result can therefore change from call to call while the cached lists stay the same.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class NpcListDao : DaoBase
{
    /// <summary>
    /// Keyed by NpcCode; a repeated code makes Add throw.
    /// </summary>
    public Dictionary<string, NpcListMeta> _dictData = new Dictionary<string, NpcListMeta>();
    /// <summary>
    /// Map code to NPC rows in ascending Sort order; rows with no Map are left out.
    /// </summary>
    public Dictionary<string, List<NpcListMeta>> _dictMapNpc = new Dictionary<string, List<NpcListMeta>>();
    public NpcListDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.NpcListDB);
        if (null != jsonData)
        {
            for (int i = 0, n = jsonData.Count; i < n; ++i)
            {
                NpcListMeta meta = new NpcListMeta();
                meta.Init(jsonData[i]);
                _dictData.Add(meta.NpcCode, meta);
                if (!string.IsNullOrEmpty(meta.Map))
                {
                    List<NpcListMeta> mapList;
                    if (!_dictMapNpc.TryGetValue(meta.Map, out mapList))
                    {
                        mapList = new List<NpcListMeta>();
                        _dictMapNpc.Add(meta.Map, mapList);
                    }
                    mapList.Add(meta);
                }
            }

            foreach (var mapList in _dictMapNpc)
            {
                mapList.Value.Sort((a, b) =>
                {
                    return a.Sort.CompareTo(b.Sort);
                });
            }
        }
    }

    public override IMeta Query(string key)
    {
        string convertId = key;
        NpcListMeta _out = null;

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



    /// <summary>
    /// Builds a new list on every call, so callers may modify it freely; an unknown map gives an
    /// empty list.
    /// </summary>
    public List<NpcListMeta> GetMapMetas(string mapCode)
    {
        List<NpcListMeta> ret = new List<NpcListMeta>();
        List<NpcListMeta> list;
        if (_dictMapNpc.TryGetValue(mapCode, out list))
        {
            foreach (var meta in list)
            {
                // Leaves out NPCs that ACModel currently marks as box NPCs, so the same map can
                // return different NPCs at different times.
                if (!Singleton<ACModel>.Instance.GetIsAcBoxNpc(meta.NpcCode))
                {
                    ret.Add(meta);
                }
            }
        }
        return ret;
    }
}
