/*
 * Loads gold equipment resonance rows from GoldEquipResonanceDB keyed by job, grade and resonance
 * level packed into one int; Query returns the row for such a key.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// GoldEquipResonance数据
/// </summary>
public class GoldEquipResonanceDao : DaoBase
{
    public Dictionary<int, GoldEquipResonanceMeta> _dictData = new Dictionary<int, GoldEquipResonanceMeta>();

    public GoldEquipResonanceDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.GoldEquipResonanceDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                GoldEquipResonanceMeta meta = new GoldEquipResonanceMeta();
                meta.Init(jsonData[i]);
                _dictData.Add(ConvertId(meta.Job, meta.Grade, meta.ResonanceLevel), meta);
            }
        }
    }

    /// <summary>
    /// This is an instance method, so callers need this Dao object to build a key. job takes the
    /// ones digit, grade the next two digits, and the level the thousands and above; job 1, grade 6
    /// and level 3 give 3061.
    /// </summary>
    public int ConvertId(int job, int grade, int resonceLv)
    {
        return job + grade * 10 + resonceLv * 1000;
    }

    public override IMeta Query(int key)
    {
        GoldEquipResonanceMeta meta;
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
