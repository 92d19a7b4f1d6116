/*
 * Loads gold equipment attribute rows from GoldEquipAttributeDatabaseDB and indexes each under one
 * int that packs type, grade, database id and level into fixed decimal positions. Query looks up a
 * key built with the same ConvertId.
 */
using System.Collections.Generic;
using LitJson;
using System;

/// <summary>
/// GoldEquipAttributeDatabase数据
/// </summary>
public class GoldEquipAttributeDatabaseDao : DaoBase
{
    public Dictionary<int, GoldEquipAttributeDatabaseMeta> _dictData = new Dictionary<int, GoldEquipAttributeDatabaseMeta>();

    public GoldEquipAttributeDatabaseDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.GoldEquipAttributeDatabaseDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                GoldEquipAttributeDatabaseMeta meta = new GoldEquipAttributeDatabaseMeta();
                meta.Init(jsonData[i]);
                _dictData.Add(ConvertId(meta.Type, meta.Grade, meta.DatabaseId, meta.Lv), meta);
            }
        }
    }

    public static int ConvertId(int type, int grade, int databaseId, int lv)
    {
        // type takes the ones digit (0-9), grade the tens and hundreds (0-99), databaseId the next
        // four digits (0-9999), and lv the ten-millions and above. For example, type 2, grade 5,
        // databaseId 30 and lv 4 give 40030052.
        return type + grade * 10 + databaseId * 1000 + lv * 10000000;
    }

    private string ParseId(int id)
    {
        // Peels fields off from the highest position down: 40030052 yields lv 4, then 30052 yields
        // databaseId 30, then 52 yields grade 5 and type 2.
        int lv = id / 10000000;
        id = id - lv * 10000000;
        int databaseId = id / 1000;
        id = id - databaseId * 1000;
        int grade = id / 10;
        id = id - grade * 10;
        int type = id;
        return string.Format("{{type:{0},grade{1},databaseId:{2},lv:{3}}}", type, grade, databaseId, lv);
    }

    public override IMeta Query(int key)
    {
        GoldEquipAttributeDatabaseMeta meta;
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> result = new List<IMeta>();
        foreach (IMeta meta in _dictData.Values)
        {
            result.Add(meta);
        }
        return result;
    }
}
