/*
 * Loads the team table into a map keyed by each row's Idx. Query returns null for an unknown key.
 * QueryAll copies the rows into a new list typed as IMeta.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
public class TeamDao : DaoBase
{
    public Dictionary<int, TeamMeta> _dictData = new Dictionary<int, TeamMeta>();
    public TeamDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.TeamDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                TeamMeta meta = new TeamMeta();
                meta.Init(jsonData[i]);
                // Add throws if two rows share an Idx.
                _dictData.Add(meta.Idx, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        var id = key;
        _dictData.TryGetValue(id, out TeamMeta result);
        return result;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> list = new List<IMeta>();
        foreach (var item in _dictData.Values)
        {
            list.Add(item);
        }
        return list;
    }
}
