/*
 * Reads the ChallengerFortressCircle database once, in the constructor, and stores each row under
 * its CircleID. If the database is missing, the dictionary stays empty and every Query comes back
 * without a meta.
 */
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;
using UnityEngine;


/// <summary>
/// 存放csv表ChallengerFortressCircle.csv读取的数据
/// </summary>
public class ChallengerFortressCircleDao : DaoBase
{
    public Dictionary<int, ChallengerFortressCircleMeta> _dictData = new Dictionary<int, ChallengerFortressCircleMeta>();
    public ChallengerFortressCircleDao()
    {
        JsonData arrayData = DaoManager.Instance.GetDB(DBName.ChallengerFortressCircleDB);
        if (arrayData != null)
        {
            for (int i = 0, cnt = arrayData.Count; i < cnt; i++)
            {
                ChallengerFortressCircleMeta meta = new ChallengerFortressCircleMeta();
                meta.Init(arrayData[i]);
                // A repeated CircleID makes Add throw and aborts loading the remaining rows.
                _dictData.Add(meta.CircleID, meta);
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
}
