/*
 * Builds a dictionary of resonance rows from the ChallengerEquipResonance database, keyed by a
 * number packed from Job, Grade and ResonanceLevel. Lookups read only that dictionary.
 */
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;
using UnityEngine;


/// <summary>
/// 存放csv表ChallengerEquipResonance.csv读取的数据
/// </summary>
public class ChallengerEquipResonanceDao : DaoBase
{
    public Dictionary<int, ChallengerEquipResonanceMeta> _dictData = new Dictionary<int, ChallengerEquipResonanceMeta>();
    public ChallengerEquipResonanceDao()
    {
        JsonData arrayData = DaoManager.Instance.GetDB(DBName.ChallengerEquipResonanceDB);
        if (arrayData != null)
        {
            for (int i = 0, cnt = arrayData.Count; i < cnt; i++)
            {
                ChallengerEquipResonanceMeta meta = new ChallengerEquipResonanceMeta();
                meta.Init(arrayData[i]);
                // A duplicate packed key makes Dictionary.Add throw and ends the constructor.
                _dictData.Add(ConvertId(meta.Job, meta.Grade, meta.ResonanceLevel), meta);
            }
        }
    }

    /// <summary>
    /// Instance method, unlike the static packers in sibling classes, so callers need a dao object
    /// to build a key. Job 2, grade 4, level 7 gives 2 + 40 + 7000 = 7042; job must stay 0–9 and
    /// grade 0–99 for keys to remain distinct.
    /// </summary>
    public int ConvertId(int job, int grade, int resonceLv)
    {
        return job + grade * 10 + resonceLv * 1000;
    }
    
    public override IMeta Query(int key)
    {
        // When the key is absent, TryGetValue leaves meta at its default, so the caller gets no
        // meta back.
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
