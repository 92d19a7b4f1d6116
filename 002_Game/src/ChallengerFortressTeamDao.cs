/*
 * Loads ChallengerFortressTeam rows into a dictionary keyed by TeamID and Level packed into one
 * number. Callers build the same key with the static ConvertId before calling Query. ParseId
 * decodes a key for display.
 */
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;
using UnityEngine;


/// <summary>
/// 存放csv表ChallengerFortressTeam.csv读取的数据
/// </summary>
public class ChallengerFortressTeamDao : DaoBase
{
    public Dictionary<int, ChallengerFortressTeamMeta> _dictData = new Dictionary<int, ChallengerFortressTeamMeta>();
    public ChallengerFortressTeamDao()
    {
        JsonData arrayData = DaoManager.Instance.GetDB(DBName.ChallengerFortressTeamDB);
        if (arrayData != null)
        {
            for (int i = 0, cnt = arrayData.Count; i < cnt; i++)
            {
                ChallengerFortressTeamMeta meta = new ChallengerFortressTeamMeta();
                meta.Init(arrayData[i]);
                // Add throws if a team has the same level twice.
                _dictData.Add(ConvertId(meta.TeamID, meta.Level), meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        _dictData.TryGetValue(key, out var meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> list = new List<IMeta>();
        foreach (var meta in _dictData.Values)
        {
            list.Add(meta);
        }

        return list;
    }

    /// <summary>
    /// Team 12 at level 5 gives 12005. Level must stay 0–999, or it spills into the team field.
    /// </summary>
    public static int ConvertId(int teamID, int level)
    {
        return teamID * 1000 + level;
    }

    /// <summary>
    /// 12005 gives teamID 12, then 5 left as level.
    /// </summary>
    string ParseId(int id)
    {
        int teamID = id / 1000;
        id -= teamID * 1000;
        int level = id;
        return $"{{teamID:{teamID},level:{level}}}";
    }
}
