/*
 * Loads strengthen rows from the ChallengerEquipStrengthen database into a dictionary keyed by a
 * four-part number. The number is packed from Job, Grade, StrengthenLevel and EquipPos. Rows whose
 * packed key is already present are logged and skipped, so the first such row wins. ParseId turns
 * a packed key back into readable text.
 */
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;
using UnityEngine;


/// <summary>
/// 存放csv表ChallengerEquipStrengthen.csv读取的数据
/// </summary>
public class ChallengerEquipStrengthenDao : DaoBase
{
    public Dictionary<int, ChallengerEquipStrengthenMeta> _dictData = new Dictionary<int, ChallengerEquipStrengthenMeta>();
    public ChallengerEquipStrengthenDao()
    {
        JsonData arrayData = DaoManager.Instance.GetDB(DBName.ChallengerEquipStrengthenDB);
        if (arrayData != null)
        {
            for (int i = 0, cnt = arrayData.Count; i < cnt; i++)
            {
                ChallengerEquipStrengthenMeta meta = new ChallengerEquipStrengthenMeta();
                meta.Init(arrayData[i]);
                // The check makes repeated keys non-fatal, unlike siblings that call Add directly.
                if (_dictData.ContainsKey(ConvertId(meta.Job, meta.Grade, meta.StrengthenLevel, meta.EquipPos)))
                {
                    Logger.LogError($"键值冲突 Job{meta.Job} Grade{meta.Grade} StrengthenLevel{meta.StrengthenLevel} EquipPos{meta.EquipPos}");
                    continue;
                }
                // Packs the key a second time; the value is the same as in the check above.
                _dictData.Add(ConvertId(meta.Job, meta.Grade, meta.StrengthenLevel, meta.EquipPos), meta);
            }
        }
    }
    /// <summary>
    /// Job 1, grade 3, strengthLv 12, equipPos 4 gives 1 + 30 + 12000 + 400000 = 412031. Fields
    /// decode cleanly only with job 0–9, grade 0–99 and strengthLv 0–99. An equipPos above 21473
    /// overflows int.
    /// </summary>
    public static int ConvertId(int job, int grade, int strengthLv, int equipPos)
    {
        return job + grade * 10 + strengthLv * 1000 + equipPos * 100000;
    }

    /// <summary>
    /// Peels fields from the highest one down; 412031 gives pos 4, then 12031, strength 12, then
    /// 31, grade 3, job 1.
    /// </summary>
    string ParseId(int id)
    {
        int pos = id / 100000;
        id -= pos * 100000;
        int strength = id / 1000;
        id -= strength * 1000;
        int grade = id / 10;
        id -= grade * 10;
        int job = id;
        return $"{{job:{job},grade:{grade},strengthLv:{strength},equipPos:{pos}}}";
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
