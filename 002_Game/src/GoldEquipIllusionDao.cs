/*
 * Loads gold equipment illusion rows from GoldEquipIllusionDB and indexes them by one int that
 * packs job, grade and illusion level. Callers build keys with the public ConvertId.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// GoldEquipIllusion数据
/// </summary>
public class GoldEquipIllusionDao : DaoBase
{
    public Dictionary<int, GoldEquipIllusionMeta> _dictData = new Dictionary<int, GoldEquipIllusionMeta>();

    public GoldEquipIllusionDao()
    {
        JsonData jsonData = DaoManager.Instance.GetDB(DBName.GoldEquipIllusionDB);
        if (jsonData != null)
        {
            for (int i = 0, count = jsonData.Count; i < count; i++)
            {
                GoldEquipIllusionMeta meta = new GoldEquipIllusionMeta();
                meta.Init(jsonData[i]);
                _dictData.Add(ConvertId(meta.Job, meta.Grade, meta.IllusionLv), meta);
            }
        }
    }

    public static int ConvertId(int job, int grade, int illusionLv)
    {
        // job takes the ones digit, grade the tens and hundreds, and illusionLv the thousands and
        // above; job 2, grade 4 and illusionLv 6 give 6042.
        return job + grade * 10 + illusionLv * 1000;
    }

    private string ParseId(int id)
    {
        // 6042 splits into illusionLv 6, and the remaining 42 splits into grade 4 and job 2.
        int illusionLv = id / 1000;
        id = id - illusionLv * 1000;
        int grade = id / 10;
        id = id - grade * 10;
        int job = id;
        return string.Format("{{job:{0},grade:{1},illusionLv:{2}}}", job, grade, illusionLv);
    }

    public override IMeta Query(int key)
    {
        GoldEquipIllusionMeta meta;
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
