/*
 * Reads the ChallengerFortressControl database into a dictionary keyed by each row's ID. Query
 * looks up one row, and QueryAll returns all rows in the dictionary's enumeration order. Nothing
 * is reloaded after construction.
 */
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;
using UnityEngine;


/// <summary>
/// 存放csv表ChallengerFortressControl.csv读取的数据
/// </summary>
public class ChallengerFortressControlDao : DaoBase
{
    public Dictionary<int, ChallengerFortressControlMeta> _dictData = new Dictionary<int, ChallengerFortressControlMeta>();
    public ChallengerFortressControlDao()
    {
        JsonData arrayData = DaoManager.Instance.GetDB(DBName.ChallengerFortressControlDB);
        if (arrayData != null)
        {
            for (int i = 0, cnt = arrayData.Count; i < cnt; i++)
            {
                ChallengerFortressControlMeta meta = new ChallengerFortressControlMeta();
                meta.Init(arrayData[i]);
                // Add throws on a repeated ID, so IDs in this table must be unique.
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
