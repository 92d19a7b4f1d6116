/*
 * Loads every refine row from the ChallengerEquipRefine database into a dictionary when the object
 * is constructed. Each row's key is packed from Job, EquipPos and MaxStar by ConvertId. Query and
 * QueryAll read only that dictionary.
 */
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;
using UnityEngine;


/// <summary>
/// 存放csv表ChallengerEquipRefine.csv读取的数据
/// </summary>
public class ChallengerEquipRefineDao : DaoBase
{
    public Dictionary<int, ChallengerEquipRefineMeta> _dictData = new Dictionary<int, ChallengerEquipRefineMeta>();
    public ChallengerEquipRefineDao()
    {
        JsonData arrayData = DaoManager.Instance.GetDB(DBName.ChallengerEquipRefineDB);
        if (arrayData != null)
        {
            for (int i = 0, cnt = arrayData.Count; i < cnt; i++)
            {
                ChallengerEquipRefineMeta meta = new ChallengerEquipRefineMeta();
                meta.Init(arrayData[i]);
                // Dictionary.Add throws on a duplicate packed key, so two rows with the same job,
                // position and max star stop the load.
                _dictData.Add(ConvertId(meta.Job, meta.EquipPos, meta.MaxStar), meta);
            }
        }
    }

    /// <summary>
    /// Packs the three values into decimal digit fields, for example job 3, EquipPos 5, maxStar 2
    /// gives 3 + 50 + 2000 = 2053. Keys stay distinct only while job is 0–9 and EquipPos is 0–99.
    /// </summary>
    public static int ConvertId(int job, int EquipPos, int maxStar)
    {
        return job + EquipPos * 10 + maxStar * 1000;
    }

    /// <summary>
    /// Reverses ConvertId, printing the middle field under the label grade; 2053 gives maxStar 2,
    /// then 53, grade 5, job 3.
    /// </summary>
    string ParseId(int id)
    {
        int maxStar = id / 1000;
        id -= maxStar * 1000;
        int grade = id / 10;
        id -= grade * 10;
        int job = id;
        return $"{{job:{job},grade:{grade},maxStar:{maxStar}}}";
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
