/*
 * Loads the ChallengerFortress database into a dictionary keyed by each row's ID. It serves single
 * lookups through Query and full copies through QueryAll. A missing database leaves the dictionary
 * empty rather than failing.
 */
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;
using UnityEngine;


/// <summary>
/// 存放csv表ChallengerFortress.csv读取的数据
/// </summary>
public class ChallengerFortressDao : DaoBase
{
    public Dictionary<int, ChallengerFortressMeta> _dictData = new Dictionary<int, ChallengerFortressMeta>();
    public ChallengerFortressDao()
    {
        JsonData arrayData = DaoManager.Instance.GetDB(DBName.ChallengerFortressDB);
        if (arrayData != null)
        {
            for (int i = 0, cnt = arrayData.Count; i < cnt; i++)
            {
                ChallengerFortressMeta meta = new ChallengerFortressMeta();
                meta.Init(arrayData[i]);
                // A duplicate ID throws from Add and stops the load.
                _dictData.Add(meta.ID, meta);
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
