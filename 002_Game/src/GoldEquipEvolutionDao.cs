/*
 * Loads gold equipment evolution rows from GoldEquipEvolutionDB and indexes them directly by
 * Grade, so Query takes a grade and returns its row, or nothing if none matches.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// GoldEquipEvolution数据
/// </summary>
public class GoldEquipEvolutionDao : DaoBase
{
    public Dictionary<int, GoldEquipEvolutionMeta> _dictData = new Dictionary<int, GoldEquipEvolutionMeta>();

    public GoldEquipEvolutionDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.GoldEquipEvolutionDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                GoldEquipEvolutionMeta meta = new GoldEquipEvolutionMeta();
                meta.Init(jsonData[i]);
                // Allows one row per Grade; a repeated Grade makes Add throw and stops
                // construction.
                _dictData.Add(meta.Grade, meta);
            }
        }
    }

    public override IMeta Query(int key)
    {
        GoldEquipEvolutionMeta meta;
        _dictData.TryGetValue(key, out meta);
        return meta;
    }

    public override List<IMeta> QueryAll()
    {
        List<IMeta> result = new List<IMeta>();
        foreach (IMeta v in _dictData.Values)
        {
            result.Add(v);
        }
        return result;
    }
}
