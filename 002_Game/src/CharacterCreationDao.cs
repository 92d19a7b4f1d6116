/*
 * Loads CharacterCreation rows keyed by job and gender packed into one number. Callers pass the
 * same two values through the static ConvertId to build a Query key.
 */
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;
using UnityEngine;


/// <summary>
/// 存放csv表CharacterCreation.csv读取的数据
/// </summary>
public class CharacterCreationDao : DaoBase
{
    public Dictionary<int, CharacterCreationMeta> _dictData = new Dictionary<int, CharacterCreationMeta>();
    public CharacterCreationDao()
    {
        JsonData arrayData = DaoManager.Instance.GetDB(DBName.CharacterCreationDB);
        if (arrayData != null)
        {
            for (int i = 0, cnt = arrayData.Count; i < cnt; i++)
            {
                CharacterCreationMeta meta = new CharacterCreationMeta();
                meta.Init(arrayData[i]);
                // Gender is passed first because ConvertId takes sex before job; a repeated pair
                // throws from Add.
                _dictData.Add(ConvertId(meta.Gender, meta.Job), meta);
            }
        }
    }
    /// <summary>
    /// Job lands in the tens place and sex in the ones, for example sex 1 with job 4 gives 41. sex
    /// must stay 0–9.
    /// </summary>
    public static int ConvertId(int sex, int job)
    {
        return job * 10 + sex;
    }

    /// <summary>
    /// 41 gives job 4, then 1 left as sex.
    /// </summary>
    string ParseId(int id)
    {
        int job = id / 10;
        id -= job * 10;
        int sex = id;
        return $"{{job:{job},sex:{sex}}}";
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
