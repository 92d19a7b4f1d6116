/*
 * Loads the ChallengerEquipSuit database into a dictionary keyed directly by each row's SuitId,
 * with no packing. A repeated SuitId makes Dictionary.Add throw. Query does a single lookup, and
 * QueryAll copies the values into a new list.
 */
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;
using UnityEngine;


/// <summary>
/// 存放csv表ChallengerEquipSuit.csv读取的数据
/// </summary>
public class ChallengerEquipSuitDao : DaoBase
{
    public Dictionary<int, ChallengerEquipSuitMeta> _dictData = new Dictionary<int, ChallengerEquipSuitMeta>();
    public ChallengerEquipSuitDao()
    {
        JsonData arrayData = DaoManager.Instance.GetDB(DBName.ChallengerEquipSuitDB);
        if (arrayData != null)
        {
            for (int i = 0, cnt = arrayData.Count; i < cnt; i++)
            {
                ChallengerEquipSuitMeta meta = new ChallengerEquipSuitMeta();
                meta.Init(arrayData[i]);
                _dictData.Add(meta.SuitId, meta);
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
        // The list is built fresh on each call, so changing it does not change the dictionary,
        // though the metas themselves are shared.
        List<IMeta> list = new List<IMeta>();
        foreach (var meta in _dictData.Values)
        {
            list.Add(meta);
        }

        return list;
    }
}
