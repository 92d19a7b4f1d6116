/*
 * Loads the CharacterRandomName database into a dictionary keyed by each row's Index, stored as a
 * long. Query widens its int key to look up one row, and QueryAll copies every row into a new
 * list.
 */
using System;
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;
using UnityEngine;


/// <summary>
/// 存放csv表CharacterRandomName.csv读取的数据
/// </summary>
public class CharacterRandomNameDao : DaoBase
{
    public Dictionary<long, CharacterRandomNameMeta> _dictData = new Dictionary<long, CharacterRandomNameMeta>();
    public CharacterRandomNameDao()
    {
        JsonData arrayData = DaoManager.Instance.GetDB(DBName.CharacterRandomNameDB);
        if (arrayData != null)
        {
            for (int i = 0, cnt = arrayData.Count; i < cnt; i++)
            {
                CharacterRandomNameMeta meta = new CharacterRandomNameMeta();
                meta.Init(arrayData[i]);
                // Add throws if two rows share an Index.
                _dictData.Add(meta.Index, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        // Widening is needed because the dictionary key type is long, not int.
        long id = key;
        _dictData.TryGetValue(id, out var meta);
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
