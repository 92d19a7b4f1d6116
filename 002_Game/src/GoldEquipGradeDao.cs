/*
 * Loads gold equipment grade rows from GoldEquipGradeDB keyed by Grade. Query returns the row for
 * a grade, and QueryAll returns a fresh list of every row.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// GoldEquipGrade数据
/// </summary>
public class GoldEquipGradeDao : DaoBase
{
    public Dictionary<int, GoldEquipGradeMeta> _dictData = new Dictionary<int, GoldEquipGradeMeta>();

    public GoldEquipGradeDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.GoldEquipGradeDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                GoldEquipGradeMeta meta = new GoldEquipGradeMeta();
                meta.Init(jsonData[i]);
                // Grade must be unique across rows, or Add throws during construction.
                _dictData.Add(meta.Grade, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        GoldEquipGradeMeta meta;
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
